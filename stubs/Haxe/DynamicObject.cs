// Stand-in for the Haxe C# runtime: haxe.lang.DynamicObject, an anonymous object whose fields are
// kept by name hash (generated code uses it for the PosInfos of asserts); its text lists its fields.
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

    /// <summary>Haxe's text of an anonymous object: "{ name : value, ... }".</summary>
    public override string ToString()
    {
      var fields = new System.Collections.Generic.List<string>();
      for (int i = 0; i < hashes.Length; i++) fields.Add(FieldLookup.Name(hashes[i]) + " : " + Runtime.toString(values[i]));
      for (int i = 0; i < numHashes.Length; i++) fields.Add(FieldLookup.Name(numHashes[i]) + " : " + Runtime.toString(numValues[i]));
      return fields.Count == 0 ? "{}" : "{ " + string.Join(", ", fields) + " }";
    }
  }
}
