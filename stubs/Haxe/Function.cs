// Stand-in for the Haxe C# runtime: haxe.lang.Function, a callable value.
namespace haxe.lang
{
  public abstract class Function : HxObject
  {
    public abstract object __hx_invokeDynamic(haxe.root.Array dynArgs);
  }
}
