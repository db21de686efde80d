/*
 * Spawns a cloud prefab at the "Peak" animation event and flips the source horizontally for the
 * length of the move.
 */
namespace yaga.code.game.combat.moves
{
   using yaga.code.engine;
   using yaga.code.game.combat.datatypes;
   using yaga.code.game.components;
   using yaga.code.game.utils;

   using UnityEngine;

   class CM_SpawnCloud : CombatMoveScript
   {
      public GameObject Cloud;

      public Vector3 CloudOffset;

      public bool SpawnOnTarget;
      public override void OnAnimationEvent(
         string animationName,
         string eventName,
         float floatParam,
         int intParam,
         string stringParam)
      {
         base.OnAnimationEvent(
            animationName,
            eventName,
            floatParam,
            intParam,
            stringParam);

         if(eventName == "Peak")
         {
            // By default, the cloud sits at the source's position plus the offset.
            Vector3 pos = sourceEntity.transform.position + CloudOffset;
            if(state.CurrentTarget != null && SpawnOnTarget)
            {
               Vector3 direction = (state.CurrentTarget.transform.position - sourceEntity.transform.position).normalized;
               // With a target present and SpawnOnTarget set, the offset is ignored and the cloud
               // goes the effective action range along the line to the target. For example, a
               // range of 4 toward a target at (3,4), with the source at the origin, places it at
               // (2.4,3.2).
               pos = sourceEntity.transform.position + (direction * settings.EffectiveActionRange);
            }
            Cloud.Spawn(pos);
         }
      }

      public override void OnCombatMoveStart()
      {
         base.OnCombatMoveStart();
         var originalScale = sourceEntity.transform.localScale;
         // Negating the x scale mirrors the sprite.
         sourceEntity.transform.localScale = new Vector3 { x = originalScale.x * -1.0f, y = originalScale.y, z = originalScale.z };
      }

      public override void OnCombatMoveEnd()
      {
         base.OnCombatMoveEnd();
         var originalScale = sourceEntity.transform.localScale;
         // The end sets the x scale to 1, whatever its sign was at the start.
         sourceEntity.transform.localScale = new Vector3 { x = 1.0f, y = originalScale.y, z = originalScale.z };
      }
   }
}
