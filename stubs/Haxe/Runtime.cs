// Stand-in for the Haxe C# runtime: haxe.lang.Runtime, dynamic equality and dynamic calls.
using System.Linq;
using System.Reflection;

namespace haxe.lang
{
  public partial class Runtime
  {
    /// <summary>Haxe ==: numbers by value, whatever their boxed type; the rest by Equals.</summary>
    public static bool eq(object v1, object v2)
    {
      if (v1 == v2) return true;
      if (v1 == null || v2 == null) return false;
      if (IsNumber(v1) && IsNumber(v2)) return System.Convert.ToDouble(v1) == System.Convert.ToDouble(v2);
      return v1.Equals(v2);
    }

    static bool IsNumber(object o)
    {
      return o is int || o is long || o is double || o is float || o is short || o is byte || o is uint || o is decimal;
    }

    /// <summary>Calls a method by name through .NET reflection, with the array's items as arguments.</summary>
    public static object slowCallField(object obj, string field, haxe.root.Array dynargs)
    {
      var args = new object[dynargs == null ? 0 : dynargs.length];
      for (int i = 0; i < args.Length; i++) args[i] = dynargs[i];
      var method = obj.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
        .First(m => m.Name == field && m.GetParameters().Length == args.Length);
      return method.Invoke(obj, args);
    }
  }
}
