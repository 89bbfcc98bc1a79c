// Stand-in for PlayMaker's FsmInt: a int variable of an FSM that an action reads.
namespace HutongGames.PlayMaker
{
  public class FsmInt
  {
    public int Value;

    public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
  }
}
