// Stand-in for PlayMaker's FsmBool: a bool variable of an FSM that an action reads.
namespace HutongGames.PlayMaker
{
  public class FsmBool
  {
    public bool Value;

    public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
  }
}
