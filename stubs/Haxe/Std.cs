// Stand-in for the Haxe standard library's Std: random integers.
namespace haxe.root
{
  public class Std
  {
    static readonly System.Random generator = new System.Random();

    /// <summary>A random integer from 0 to x - 1; 0 when x is not positive.</summary>
    public static int random(int x)
    {
      return x <= 0 ? 0 : generator.Next(x);
    }
  }
}
