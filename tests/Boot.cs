using System.Linq;
using UnityEngine;
using Xunit;
using Zaltanix.Host;
using zaltanix.kernel;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZaltanixTests
{
  /// <summary>Helpers shared by the tests: a fresh boot through the host, and lookups.</summary>
  public static class Game
  {
    /// <summary>Boots the program as the host does, from empty player prefs unless keepPrefs.</summary>
    public static zaltanix.kernel.Kernel Boot(int frames = 40, bool keepPrefs = false)
    {
      if (!keepPrefs) FreshPrefs();
      Debug.lines.Clear();
      Program.Start(frames);
      return Object.FindObjectOfType<zaltanix.kernel.Kernel>();
    }

    /// <summary>The device's storage, empty.</summary>
    public static void FreshPrefs()
    {
      PlayerPrefs.path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "zaltanix-tests-prefs.txt");
      PlayerPrefs.Reload();
      PlayerPrefs.DeleteAll();
    }

    public static bool Logged(string text) { return Debug.lines.Any(l => l.Contains(text)); }
  }
}
