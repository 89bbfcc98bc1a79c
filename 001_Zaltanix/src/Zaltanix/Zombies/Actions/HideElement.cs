/*
 * A PlayMaker action that hides a named DoozyUI element, optionally instantly, and finishes on
 * entry without waiting.
 */
using DoozyUI;
using HutongGames.PlayMaker;

namespace Zaltanix.Zombies.Actions
{
    [ActionCategory("DoozyUI")]
    public class HideElement : FsmStateAction
    {
        public string elementName;
        public bool instant;

        public override void OnEnter()
        {
            UIManager.HideUiElement(elementName, instant, true);
            Finish();
        }
    }
}
