// Stand-in for PlayMaker's FsmState: a named state, its actions in order, and the state its FINISHED
// event (all actions finished) leads to; none ends the FSM.
namespace HutongGames.PlayMaker
{
  public class FsmState
  {
    public string Name;
    public FsmStateAction[] Actions = new FsmStateAction[0];
    public string FinishedState;

    public FsmState(string name, params FsmStateAction[] actions)
    {
      Name = name;
      Actions = actions;
    }
  }
}
