using System;
using System.Collections.Generic;
using System.Linq;
using haxe.unit;
using Xunit;
using zaltanix.buildings.test;

namespace ZaltanixTests
{
  public class BuildingsTests
  {
    public static IEnumerable<object[]> HaxeTests()
    {
      return TestRunner.TestNames(new UnitTests()).Select(name => new object[] { name });
    }

    /// <summary>Each test of the Haxe suite, found and run by the Haxe runner (setup reads the suite's
    /// data under zaltanix/ from the working directory).</summary>
    [Theory]
    [MemberData(nameof(HaxeTests))]
    public void HaxeSuite(string test)
    {
      var cwd = Environment.CurrentDirectory;
      Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
      try
      {
        var status = TestRunner.RunTest(new UnitTests(), test);
        Assert.True(status.success, status.ToString());
      }
      finally
      {
        Environment.CurrentDirectory = cwd;
      }
    }
  }
}
