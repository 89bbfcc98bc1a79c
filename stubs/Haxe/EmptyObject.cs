// Stand-in for the Haxe C# runtime: haxe.lang.EmptyObject, the marker that skips a Haxe constructor body.
namespace haxe.lang
{
  public class EmptyObject
  {
    public static readonly EmptyObject EMPTY = new EmptyObject();
  }
}
