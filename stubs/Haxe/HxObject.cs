// Stand-in for the Haxe C# runtime: haxe.lang.HxObject, the base of Haxe classes, with the
// reflection hooks generated classes override (fields by name hash, closures, field lists).
using System.Reflection;

namespace haxe.lang
{
  public partial class HxObject
  {
    public virtual object __hx_setField(string field, int hash, object value, bool handleProperties)
    {
      throw new System.MissingFieldException(GetType().FullName, field);
    }

    public virtual object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
    {
      if (throwErrors) throw new System.MissingFieldException(GetType().FullName, field);
      return null;
    }

    public virtual object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
    {
      throw new System.MissingMethodException(GetType().FullName, field);
    }

    /// <summary>Adds the class's own instance methods, as Type.getInstanceFields lists them.</summary>
    public virtual void __hx_getFields(haxe.root.Array baseArr)
    {
      for (var type = GetType(); type != typeof(HxObject); type = type.BaseType)
        foreach (var m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
          if (!m.IsSpecialName && !m.Name.StartsWith("__hx_")) baseArr.push(m.Name);
    }
  }
}
