/*
 * Base PlayMaker action that runs injection on state entry before the subclass's own logic.
 */
using Zaltanix.Zombies.Utils.Injection;
using HutongGames.PlayMaker;

namespace Zaltanix.Zombies.Actions
{
    public abstract class InjectedAction : FsmStateAction
    {
        public abstract void OnInjectedEnter();
        
        public override void OnEnter()
        {
            var injector = Owner.GetComponent<PlayMakerActionInjector>();
            // Injecting first means OnInjectedEnter can rely on injected members.
            injector.Inject(this);
            OnInjectedEnter();
        }
    }
}
