// Stand-in for the Haxe C# runtime: haxe.lang.Closure, a method bound to its object; calling it goes
// through the object's __hx_invokeField.
namespace haxe.lang
{
  public class Closure : Function
  {
    readonly object target;
    readonly string field;
    readonly int hash;

    public Closure(object target, string field, int hash)
    {
      this.target = target; this.field = field; this.hash = hash;
    }

    public override object __hx_invokeDynamic(haxe.root.Array dynArgs)
    {
      return ((HxObject)target).__hx_invokeField(field, hash, dynArgs ?? new haxe.root.Array());
    }
  }
}
