// Stand-in for UnityEngine.CharacterController: a capsule that moves its object by the motion it is given
// (no collisions) and reports the velocity of its last move.
namespace UnityEngine
{
  public partial class CharacterController : Collider
  {
    public Vector3 center { get; set; }
    public float skinWidth { get; set; } = 0.08f;
    public Vector3 velocity { get; private set; }

    public void Move(Vector3 motion)
    {
      transform.position += motion;
      velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
    }
  }
}
