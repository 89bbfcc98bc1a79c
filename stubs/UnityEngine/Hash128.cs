// Stand-in for UnityEngine.Hash128: a 128-bit version hash of an asset bundle.
namespace UnityEngine
{
  public partial struct Hash128
  {
    public readonly uint u0, u1, u2, u3;
    public Hash128(uint u0, uint u1, uint u2, uint u3) { this.u0 = u0; this.u1 = u1; this.u2 = u2; this.u3 = u3; }
    /// <summary>Reads 32 hex digits (fewer are padded with zeros on the left); null or empty gives zero.</summary>
    public static Hash128 Parse(string hashString)
    {
      var h = (hashString ?? "").PadLeft(32, '0');
      System.Func<int, uint> part = i => System.Convert.ToUInt32(h.Substring(i * 8, 8), 16);
      return new Hash128(part(0), part(1), part(2), part(3));
    }
    public override string ToString() { return u0.ToString("x8") + u1.ToString("x8") + u2.ToString("x8") + u3.ToString("x8"); }
  }
}
