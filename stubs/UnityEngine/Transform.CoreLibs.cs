// Stand-in for UnityEngine.Transform (part): Rotate by Euler angles, in local or world axes.
namespace UnityEngine
{
  public partial class Transform
  {
    public void Rotate(Vector3 eulers, Space relativeTo)
    {
      var turn = Quaternion.Euler(eulers);
      if (relativeTo == Space.Self) localRotation = localRotation * turn;
      else rotation = turn * rotation;
    }
  }
}
