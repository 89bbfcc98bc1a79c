// Stand-in for the Haxe standard library: haxe.unit.TestCase, the base of a unit test class. A failed
// assert records the outcome in currentTest and ends the test by throwing it.
namespace haxe.unit
{
  public class TestCase : haxe.lang.HxObject
  {
    public TestStatus currentTest;

    public TestCase(haxe.lang.EmptyObject empty) { }

    public static void __hx_ctor_haxe_unit_TestCase(TestCase __hx_this) { }

    public virtual void setup() { }
    public virtual void tearDown() { }

    public virtual void assertTrue(bool b, object c = null)
    {
      currentTest.done = true;
      if (!b) Fail("expected true but was false", c);
    }

    public virtual void assertFalse(bool b, object c = null)
    {
      currentTest.done = true;
      if (b) Fail("expected false but was true", c);
    }

    public virtual void assertEquals<T>(T expected, T actual, object c = null)
    {
      currentTest.done = true;
      if (!haxe.lang.Runtime.eq(expected, actual)) Fail("expected '" + expected + "' but was '" + actual + "'", c);
    }

    void Fail(string error, object c)
    {
      currentTest.success = false;
      currentTest.error = error;
      currentTest.posInfos = c;
      throw new haxe.lang.HaxeException(currentTest);
    }
  }
}
