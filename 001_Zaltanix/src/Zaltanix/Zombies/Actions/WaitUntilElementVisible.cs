/*
 * A tutorial PlayMaker action that holds its state until the first DoozyUI element found under a
 * name reaches the wanted visibility, checking once per update.
 */
using DoozyUI;
using HutongGames.PlayMaker;

namespace Zaltanix.Zombies.Actions
{
    [ActionCategory("Tutorial")]
    public class WaitUntilElementVisible : FsmStateAction
    {
        public FsmString elementName;
        public FsmBool shouldBeVisible;
        
        private UIElement _element;
        
        public override void Reset()
        {
            _element = null;
        }
        
        public override void OnEnter()
        {
            _element = UIManager.GetUiElements(elementName.Value)[0];
        }

        public override void OnUpdate()
        {
            // The null check keeps updates harmless before entry or after exit clears the
            // reference.
            if (_element != null && _element.isVisible == shouldBeVisible.Value)
            {
                Finish();
            }
        }

        public override void OnExit()
        {
            _element = null;
        }
    }
}
