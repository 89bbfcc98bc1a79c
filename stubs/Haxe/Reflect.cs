// Stand-in for the Haxe standard library's Reflect: field checks on dynamic objects.
namespace haxe.root
{
  public class Reflect
  {
    /// <summary>True when the object has the field set (a Haxe object answers it by the field's hash).</summary>
    public static bool hasField(object o, string field)
    {
      return haxe.lang.Runtime.getField(o, field, haxe.lang.FieldLookup.hash(field), false) != null;
    }
  }
}
