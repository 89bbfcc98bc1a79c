// Stand-in for the Haxe C# runtime: haxe.root.Array, the dynamic array Haxe-generated code uses.
using System.Collections.Generic;

namespace haxe.root
{
  public partial class Array
  {
    internal readonly List<object> items;
    public Array() { items = new List<object>(); }
    public Array(object[] native) { items = new List<object>(native ?? new object[0]); }
    public int length { get { return items.Count; } }
    public object this[int index]
    {
      get { return index >= 0 && index < items.Count ? items[index] : null; }
      set { while (items.Count <= index) items.Add(null); items[index] = value; }
    }
    public int push(object x) { items.Add(x); return items.Count; }
  }
}
