// Stand-in for the Haxe C# runtime: haxe.root.Array<T>, the typed dynamic array of Haxe-generated
// models. Reading past the end gives the default value; writing past the end grows the array.
using System.Collections;
using System.Collections.Generic;

namespace haxe.root
{
  public partial class Array<T> : IEnumerable<T>
  {
    readonly List<T> items;
    public Array() { items = new List<T>(); }
    public Array(IEnumerable<T> native) { items = new List<T>(native); }
    public int length { get { return items.Count; } }
    public T this[int index]
    {
      get { return index >= 0 && index < items.Count ? items[index] : default(T); }
      set { while (items.Count <= index) items.Add(default(T)); items[index] = value; }
    }
    public int push(T x) { items.Add(x); return items.Count; }
    public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
  }
}
