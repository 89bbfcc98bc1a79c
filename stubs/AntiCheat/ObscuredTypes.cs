// Stand-in for CodeStage Anti-Cheat Toolkit: obscured values and prefs, stored plainly (the real ones
// only hide values in memory and on the device).
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
  [Serializable]
  public partial struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
  {
    /// <summary>
    /// The int is held as is; the real ObscuredInt keeps it encrypted with a random key in memory.
    /// </summary>
    readonly int value;
    ObscuredInt(int v) { value = v; }
    public static implicit operator ObscuredInt(int v) { return new ObscuredInt(v); }
    public static implicit operator int(ObscuredInt v) { return v.value; }
    public static ObscuredInt operator ++(ObscuredInt v) { return new ObscuredInt(v.value + 1); }
    public static ObscuredInt operator --(ObscuredInt v) { return new ObscuredInt(v.value - 1); }
    public bool Equals(ObscuredInt o) { return value == o.value; }
    public int CompareTo(ObscuredInt o) { return value.CompareTo(o.value); }
    public override bool Equals(object o) { return o is ObscuredInt && Equals((ObscuredInt)o); }
    public override int GetHashCode() { return value.GetHashCode(); }
    public override string ToString() { return value.ToString(); }
  }

  [Serializable]
  public partial struct ObscuredFloat : IEquatable<ObscuredFloat>
  {
    readonly float value;
    ObscuredFloat(float v) { value = v; }
    public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat(v); }
    public static implicit operator float(ObscuredFloat v) { return v.value; }
    public bool Equals(ObscuredFloat o) { return value.Equals(o.value); }
    public override bool Equals(object o) { return o is ObscuredFloat && Equals((ObscuredFloat)o); }
    public override int GetHashCode() { return value.GetHashCode(); }
    public override string ToString() { return value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
  }

  [Serializable]
  public partial struct ObscuredBool : IEquatable<ObscuredBool>
  {
    readonly bool value;
    ObscuredBool(bool v) { value = v; }
    public static implicit operator ObscuredBool(bool v) { return new ObscuredBool(v); }
    public static implicit operator bool(ObscuredBool v) { return v.value; }
    public bool Equals(ObscuredBool o) { return value == o.value; }
    public override bool Equals(object o) { return o is ObscuredBool && Equals((ObscuredBool)o); }
    public override int GetHashCode() { return value.GetHashCode(); }
    public override string ToString() { return value.ToString(); }
  }

  [Serializable]
  public sealed partial class ObscuredString : IEquatable<ObscuredString>
  {
    readonly string value;
    ObscuredString(string v) { value = v; }
    public static implicit operator ObscuredString(string v) { return v == null ? null : new ObscuredString(v); }
    public static implicit operator string(ObscuredString v) { return ReferenceEquals(v, null) ? null : v.value; }
    public static bool operator ==(ObscuredString a, ObscuredString b) { return (string)a == (string)b; }
    public static bool operator !=(ObscuredString a, ObscuredString b) { return !(a == b); }
    public bool Equals(ObscuredString o) { return this == o; }
    public override bool Equals(object o) { return o is ObscuredString && Equals((ObscuredString)o); }
    public override int GetHashCode() { return value.GetHashCode(); }
    public override string ToString() { return value; }
  }

  /// <summary>Kept in PlayerPrefs under the same keys.</summary>
  public static partial class ObscuredPrefs
  {
    /// <summary>
    /// Calls go straight to PlayerPrefs under the given key, so keys and values sit there in plain
    /// form, unlike the real ObscuredPrefs, which encrypts both before saving.
    /// </summary>
    public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(key, defaultValue); }
    public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
    public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
    public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
    public static float GetFloat(string key, float defaultValue = 0f) { return PlayerPrefs.GetFloat(key, defaultValue); }
    public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
    public static bool GetBool(string key, bool defaultValue = false) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
    public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
    public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
    public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }
    public static void Save() { PlayerPrefs.Save(); }
  }
}
