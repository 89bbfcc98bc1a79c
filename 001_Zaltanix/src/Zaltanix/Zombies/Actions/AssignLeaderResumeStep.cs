/*
 * Decides whether the tutorial's leader step resumes: it finds the user's headquarters room by its
 * id-based key and resumes only while fighter slot 0 is empty.
 */
using Zaltanix.Zombies.Controllers.Tutorial;
using HutongGames.PlayMaker;

namespace Zaltanix.Zombies.Actions
{
    [ActionCategory("MainTutorialResume")]
    public class AssignLeaderResumeStep : ResumableTutorialStep
    {
        public override bool ShouldResume()
        {
            var tutorialController = Owner.GetComponent<TutorialController>();

            var headquartersRoom = tutorialController.roomWarehouse.Find($"headquarters-{tutorialController.userModel.Id}");
            var characterAtLeader = headquartersRoom.GetFighter(0);
            
            // A filled slot means the step is already complete.
            if (characterAtLeader != null)
            {
                return false;
            }

            return true;
        }
    }
}
