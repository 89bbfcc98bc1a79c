// Stand-in for PlayMaker's PlayMakerFSM component: holds an Fsm and runs it from Start, one step a frame.
using HutongGames.PlayMaker;
using UnityEngine;

public partial class PlayMakerFSM : MonoBehaviour
{
  private Fsm _fsm = new Fsm();

  public Fsm Fsm { get { _fsm.Owner = gameObject; return _fsm; } }

  public string ActiveStateName { get { return Fsm.ActiveState != null ? Fsm.ActiveState.Name : null; } }

  private void Start() { Fsm.Start(); }

  private void Update() { Fsm.Update(); }
}
