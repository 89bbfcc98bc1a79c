// Stand-in for PlayMaker's FsmStateAction: one action of an FSM state. The FSM calls OnEnter when its
// state is entered, OnUpdate every frame until the action finishes, and OnExit when the state is left.
using UnityEngine;

namespace HutongGames.PlayMaker
{
  public abstract class FsmStateAction
  {
    public Fsm Fsm { get; internal set; }

    public bool Finished { get; private set; }

    /// <summary>The GameObject that holds the FSM.</summary>
    public GameObject Owner { get { return Fsm != null ? Fsm.Owner : null; } }

    public virtual void Reset() { }

    public virtual void OnEnter() { }

    public virtual void OnUpdate() { }

    public virtual void OnExit() { }

    public void Finish() { Finished = true; }

    internal void Begin() { Finished = false; }
  }
}
