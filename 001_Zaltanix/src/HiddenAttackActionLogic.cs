/*
 * Holds attack-cycle flags and callbacks. On trigger entry it looks up a CharacterView on
 * colliders in the "Characters" layer.
 */
using System;
using UnityEngine;

public class HiddenAttackActionLogic : MonoBehaviour
{
  private Action _onStartAttack;
  private Action _onEndAttack;

  private bool _isPreAttacking;
  private bool _isAttacking;

  private BoxCollider _collider;

  public bool OnAttackCycle => _isPreAttacking || _isAttacking;

  public void Initialize()
  {
  }

  private void OnTriggerEnter(Collider other)
  {
    if (LayerMask.LayerToName(other.gameObject.layer).Equals("Characters"))
    {
      var charView = other.GetComponent<Zaltanix.Zombies.Views.Characters.CharacterView>();
    }
  }
}
