// Stand-in for the Haxe C# runtime: haxe.root.Array's reads and its end and front operations.
namespace haxe.root
{
  public partial class Array
  {
    public object __get(int index) { return this[index]; }

    public object pop()
    {
      if (items.Count == 0) return null;
      var last = items[items.Count - 1];
      items.RemoveAt(items.Count - 1);
      return last;
    }

    public void unshift(object x) { items.Insert(0, x); }
  }
}
