// Stand-in for the Haxe standard library: haxe.unit.TestStatus, the outcome of one test.
namespace haxe.unit
{
  public class TestStatus
  {
    public bool done;
    public bool success;
    public string error;
    public string method;
    public string classname;
    /// <summary>
    /// Haxe's TestStatus also holds a backtrace string, which this stub lacks.
    /// </summary>
    public object posInfos;

    public override string ToString()
    {
      var pos = posInfos as haxe.lang.HxObject;
      string at = pos == null ? "" : " (" + Field(pos, "fileName") + ":" + Field(pos, "lineNumber") + ")";
      return classname + "::" + method + (success ? " OK" : " ERR: " + error + at);
    }

    static object Field(haxe.lang.HxObject o, string name)
    {
      return o.__hx_getField(name, haxe.lang.FieldLookup.hash(name), false, false, false);
    }
  }
}
