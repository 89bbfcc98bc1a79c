// Stand-in for Unity Test Tools' IntegrationTest: the attribute that names the scene of a dynamic
// integration test, and Pass/Fail, which record the outcome of the running test.
using System;
using UnityEngine;

public static partial class IntegrationTest
{
  /// <summary>The outcome of the last test that ended: null while none has.</summary>
  public static bool? Passed;
  public static string Message;

  public static void Pass() { End(true, null); }

  public static void Fail() { End(false, null); }

  public static void Fail(string reason) { End(false, reason); }

  /// <summary>The first outcome stands (the runner ends the test at it) until Passed is cleared for the next test.</summary>
  static void End(bool passed, string reason)
  {
    if (Passed.HasValue) return;
    Passed = passed;
    Message = reason;
    Debug.Log("IntegrationTest: " + (passed ? "passed" : "failed") + (reason != null ? " (" + reason + ")" : ""));
  }

  [AttributeUsage(AttributeTargets.Class)]
  public class DynamicTestAttribute : Attribute
  {
    public readonly string SceneName;

    public DynamicTestAttribute(string sceneName) { SceneName = sceneName; }
  }
}
