using BehaviorDesigner.Runtime;

namespace Zaltanix.Zombies.Behaviours
{
    /// <summary>
    /// A unit's AI controller shared by a behaviour tree and its tasks (the owner, its attack
    /// target or its skill target).
    /// </summary>
    public class SharedAIEntityController : SharedVariable<AIEntityController>
    {
        public static implicit operator SharedAIEntityController(AIEntityController value)
        {
            return new SharedAIEntityController { Value = value };
        }
    }
}
