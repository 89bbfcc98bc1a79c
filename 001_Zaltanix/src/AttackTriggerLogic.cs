/*
 * Forwards attack-start and skill-trigger calls to the AI controller and the owner's
 * CharacterView.
 */
using Zaltanix.Zombies.Behaviours;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Views.Characters;
using UnityEngine;

public class AttackTriggerLogic : MonoBehaviour
{
    public AIEntityController AiController;

    private CharacterView _charView;

    public void AttackStartAction()
    {
        AiController.AttackTarget(null, 1f);
    }

    public void OnSkillTrigger()
    {
        // The cast result is cached. A failed cast leaves it null, so the cast is retried and the
        // call is skipped.
        if (_charView == null)
        {
            _charView = AiController.OwnerTargeteable as CharacterView;
        }

        _charView?.OnSkillTrigger();
    }
}
