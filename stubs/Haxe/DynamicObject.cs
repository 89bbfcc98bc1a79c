// Stand-in for the Haxe C# runtime: haxe.lang.DynamicObject, an anonymous object whose fields are
// kept by name hash (generated code uses it for the PosInfos of asserts).
using System;

namespace haxe.lang
{
  public class DynamicObject : HxObject
  {
    readonly int[] hashes, numHashes;
    readonly object[] values;
    readonly double[] numValues;

    public DynamicObject(int[] hashes, object[] values, int[] numHashes, double[] numValues)
    {
      this.hashes = hashes; this.values = values; this.numHashes = numHashes; this.numValues = numValues;
    }

    public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
    {
      int i = Array.IndexOf(hashes, hash);
      if (i >= 0) return values[i];
      i = Array.IndexOf(numHashes, hash);
      if (i >= 0) return numValues[i];
      return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
    }
  }
}
