// Stand-in for PlayMaker's FsmString: a string variable of an FSM that an action reads.
namespace HutongGames.PlayMaker
{
  public class FsmString
  {
    public string Value;

    public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
  }
}
