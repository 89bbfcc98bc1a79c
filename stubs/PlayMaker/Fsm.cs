// Stand-in for PlayMaker's Fsm: runs its states from the first. Entering a state enters each of its
// actions in order; every frame the unfinished actions update; when all are finished the state is left
// (each action exits) for its FinishedState, or the FSM ends.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HutongGames.PlayMaker
{
  public class Fsm
  {
    public List<FsmState> States = new List<FsmState>();

    public GameObject Owner { get; internal set; }

    public FsmState ActiveState { get; private set; }

    public bool Finished { get; private set; }

    public FsmState AddState(string name, params FsmStateAction[] actions)
    {
      var state = new FsmState(name, actions);
      if (States.Count > 0 && States[States.Count - 1].FinishedState == null) States[States.Count - 1].FinishedState = name;
      States.Add(state);
      return state;
    }

    internal void Start()
    {
      Finished = false;
      if (States.Count > 0) Enter(States[0]);
      else Finished = true;
    }

    void Enter(FsmState state)
    {
      ActiveState = state;
      Debug.Log("PlayMaker: " + Owner.name + " enters " + state.Name);
      foreach (var action in state.Actions)
      {
        action.Fsm = this;
        action.Begin();
        action.OnEnter();
        if (ActiveState != state) return;
      }
      CheckFinished();
    }

    internal void Update()
    {
      if (Finished || ActiveState == null) return;
      var state = ActiveState;
      foreach (var action in state.Actions.Where(a => !a.Finished).ToList())
      {
        action.OnUpdate();
        if (ActiveState != state) return;
      }
      CheckFinished();
    }

    void CheckFinished()
    {
      var state = ActiveState;
      if (state.Actions.Any(a => !a.Finished)) return;
      foreach (var action in state.Actions) action.OnExit();
      var next = States.FirstOrDefault(s => s.Name == state.FinishedState);
      if (next != null) Enter(next);
      else { ActiveState = null; Finished = true; }
    }
  }
}
