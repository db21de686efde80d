/*
 * Reacts to this enemy's own events. A shield hit makes it perform a block. The "backstabed" tag
 * is removed when one of its combat moves starts and added back when one ends, so it carries the
 * tag only between moves.
 */
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;

namespace yaga.code.game.behaviours
{
  public class StuhacBehaviour : YagaBehaviour
  {
    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
    {
      base.OnSelfEvent(eventId, eventArgs);

      switch (eventId)
      {
        case (uint)YagaEventType.ENEMY_SHIELD_HIT:
          OnEnemyShieldHit(eventArgs);
          break;

        case (uint)YagaEventType.COMBAT_MOVE_STARTED:
          if (entity.HasTag("backstabed"))
          {
            entity.RemoveTag("backstabed");
          }
          break;

        case (uint)YagaEventType.COMBAT_MOVE_ENDED:
          if (!entity.HasTag("backstabed"))
          {
            entity.AddTag("backstabed");
          }
          break;
      }
    }

    void OnEnemyShieldHit(YagaEventArgs eventArgs)
    {
      CombatMoves _combatMoves = GetComponent<CombatMoves>();
      Blackboard bb = GetComponent<Blackboard>();

      // The block targets whatever layer is stored under "target_layer" on this object's
      // Blackboard.
      LayerMask _targetLayer = bb.GetValue<LayerMask>("target_layer");

      _combatMoves.ExecuteCombatMove("Block", "block", _targetLayer, null, true);
    }
  }
}
