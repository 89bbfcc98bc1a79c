using UnityEngine;

namespace Zaltanix.Zombies.Controllers.Skills
{
    /// <summary>
    /// The scene's skills controller, injected into the character views. The skills themselves run
    /// as behaviour trees on each unit's AIEntityController.
    /// </summary>
    public class SkillController : MonoBehaviour
    {
    }
}
