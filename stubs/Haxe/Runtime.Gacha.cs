// Stand-in for the Haxe C# runtime: the dynamic conversions and field reads of haxe.lang.Runtime
// that generated classes use on parsed (dynamic) objects.
namespace haxe.lang
{
  public partial class Runtime
  {
    public static string toString(object obj)
    {
      return obj == null ? null : obj.ToString();
    }

    /// <summary>Haxe Std.int on a dynamic: null is 0, numbers are cut toward zero.</summary>
    public static int toInt(object obj)
    {
      return obj == null ? 0 : (int)System.Convert.ToDouble(obj);
    }

    /// <summary>A field of a Haxe object by name hash; null for a missing field or a null object.</summary>
    public static object getField(object obj, string field, int fieldHash, bool throwErrors)
    {
      var hx = obj as HxObject;
      if (hx != null) return hx.__hx_getField(field, fieldHash, throwErrors, false, false);
      if (throwErrors) throw new System.MissingFieldException(obj == null ? "null" : obj.GetType().FullName, field);
      return null;
    }
  }
}
