/*
 * A PlayMaker action that shows a named DoozyUI element, optionally instantly, and finishes on
 * entry without waiting.
 */
using DoozyUI;
using HutongGames.PlayMaker;

namespace Zaltanix.Zombies.Actions
{
    [ActionCategory("DoozyUI")]
    public class ShowElement : FsmStateAction
    {
        public string elementName;
        public bool instant;

        public override void OnEnter()
        {
            UIManager.ShowUiElement(elementName, instant);
            Finish();
        }
    }
}
