using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours
{
    /// <summary>
    /// Sits on a unit's core collider and points back at the unit's root object, which carries its
    /// view and HealthLogic.
    /// </summary>
    public class CoreColliderLogic : MonoBehaviour
    {
        public GameObject BaseViewObject;
    }
}
