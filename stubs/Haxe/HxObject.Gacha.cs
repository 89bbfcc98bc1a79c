// Stand-in for the Haxe C# runtime: HxObject's numeric field hooks, which by default go through the
// boxed ones.
namespace haxe.lang
{
  public partial class HxObject
  {
    public virtual double __hx_setField_f(string field, int hash, double value, bool handleProperties)
    {
      __hx_setField(field, hash, value, handleProperties);
      return value;
    }

    public virtual double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
    {
      var value = __hx_getField(field, hash, throwErrors, false, handleProperties);
      return value == null ? 0.0 : System.Convert.ToDouble(value);
    }
  }
}
