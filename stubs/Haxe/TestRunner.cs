// Stand-in for the Haxe standard library: haxe.unit.TestRunner. As the Haxe runner does, it lists a
// case's fields (__hx_getFields), takes each "test" field that is a function (__hx_getField) and calls
// it (the closure goes through __hx_invokeField), with setup before and tearDown after.
using System.Collections.Generic;

namespace haxe.unit
{
  public class TestRunner
  {
    readonly List<TestCase> cases = new List<TestCase>();
    public readonly List<TestStatus> result = new List<TestStatus>();

    public void add(TestCase c) { cases.Add(c); }

    /// <summary>Runs every test of every case; true when all passed.</summary>
    public bool run()
    {
      bool ok = true;
      foreach (var c in cases)
        foreach (var name in TestNames(c))
        {
          var status = RunTest(c, name);
          result.Add(status);
          UnityEngine.Debug.Log(status.ToString());
          ok &= status.success;
        }
      return ok;
    }

    /// <summary>The names of the case's test fields.</summary>
    public static List<string> TestNames(TestCase c)
    {
      var fields = new haxe.root.Array();
      c.__hx_getFields(fields);
      var names = new List<string>();
      for (int i = 0; i < fields.length; i++)
      {
        var name = (string)fields[i];
        if (name.StartsWith("test") && !names.Contains(name)) names.Add(name);
      }
      return names;
    }

    /// <summary>Runs one test of the case: setup, the test through its closure, tearDown.</summary>
    public static TestStatus RunTest(TestCase c, string name)
    {
      var status = new TestStatus { method = name, classname = c.GetType().FullName, success = true };
      c.currentTest = status;
      var f = c.__hx_getField(name, haxe.lang.FieldLookup.hash(name), false, false, false) as haxe.lang.Function;
      if (f == null)
      {
        status.success = false;
        status.error = "not a function the case dispatches";
        return status;
      }
      try
      {
        c.setup();
        f.__hx_invokeDynamic(new haxe.root.Array());
        c.tearDown();
      }
      catch (System.Exception e)
      {
        var inner = e is System.Reflection.TargetInvocationException ? e.InnerException : e;
        if (!(inner is haxe.lang.HaxeException && ((haxe.lang.HaxeException)inner).obj == status))
        {
          status.success = false;
          status.error = "exception thrown: " + inner;
        }
      }
      status.done = true;
      return status;
    }
  }
}
