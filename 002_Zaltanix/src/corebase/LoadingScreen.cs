/*
 * Base loading-screen MonoBehaviour that tracks a progress value and tells the kernel when its
 * intro animation ends; subclasses draw progress by overriding RefreshProgressUI.
 */
using Zenject;
using UnityEngine;

namespace zaltanix.corebase
{	
	public class LoadingScreen : MonoBehaviour
	{
		[Inject]
		protected zaltanix.kernel.Kernel _kernel;

		public float progress { get; protected set; }
		
		public virtual void OnInAnimationStart()
		{
			// Reset at each intro so later AddProgress calls accumulate from zero.
			progress = 0;
			RefreshProgressUI();
		}

		public virtual void OnInAnimationFinish()
		{
			_kernel.MarksLoadingScreenAsShown ();
		}

		public void AddProgress(float newProgress)
		{
			progress += newProgress;
			RefreshProgressUI();
		}

		public void SetProgress(float newProgress)
		{
			progress = newProgress;
			RefreshProgressUI();
		}

		protected virtual void RefreshProgressUI()
		{
		}

	}
}
