// Stand-in for UnityEngine.Rigidbody's rotation: it is its object's rotation.
namespace UnityEngine
{
  public partial class Rigidbody
  {
    public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
    public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }
  }
}
