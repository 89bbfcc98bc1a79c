// Stand-in for the Haxe C# runtime: haxe.lang.FieldLookup, the 31-bit field-name hash generated code
// switches on, and the names it has hashed (an object's text names its fields by them).
using System.Collections.Generic;

namespace haxe.lang
{
  public static class FieldLookup
  {
    static readonly Dictionary<int, string> names = new Dictionary<int, string>();

    public static int hash(string s)
    {
      long h = 0;
      foreach (char c in s) h = (h * 223 + c) % 2147483648L;
      names[(int)h] = s;
      return (int)h;
    }

    /// <summary>The name of a hashed field; the hash itself for a name never hashed here.</summary>
    internal static string Name(int hash)
    {
      string name;
      return names.TryGetValue(hash, out name) ? name : hash.ToString();
    }
  }
}
