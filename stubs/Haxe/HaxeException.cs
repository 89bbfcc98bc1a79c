// Stand-in for the Haxe C# runtime: haxe.lang.HaxeException, how a thrown Haxe value travels as a
// .NET exception.
namespace haxe.lang
{
  public class HaxeException : System.Exception
  {
    public readonly object obj;
    public HaxeException(object obj) : base(obj == null ? "null" : obj.ToString()) { this.obj = obj; }
  }
}
