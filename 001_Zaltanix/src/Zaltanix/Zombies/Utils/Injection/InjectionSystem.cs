using Zenject;

namespace Zaltanix.Zombies.Utils.Injection {
	/// Gives the objects the container does not build (PlayMaker actions, pooled views) the
	/// project's container, to inject them or resolve from it.
	public static class InjectionSystem {
		public static global::Zenject.DiContainer Zenject {
			get { return ProjectContext.Instance.Container; }
		}
	}
}
