// Stand-in for the Haxe C# runtime: haxe.lang.FieldLookup, the 31-bit field-name hash generated code
// switches on.
namespace haxe.lang
{
  public static class FieldLookup
  {
    public static int hash(string s)
    {
      long h = 0;
      foreach (char c in s) h = (h * 223 + c) % 2147483648L;
      return (int)h;
    }
  }
}
