/*
 * Drains life from targets around the source while the channel runs, and heals the source from the
 * damage dealt. The "Peak" event spawns the area effect and starts the per-frame scan. Each update
 * then gathers colliders on the target layer within the radius, gives each one that has a
 * BuffHolder the stamina regeneration buff, and drains those that are also inside the isometric
 * distance. Cancelling stops the scan and recycles the area effect.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
   public class CM_SamovilaKalinaChanneling : CombatMoveScript
   {
      public Buff StaminaRegenerationBuff;

      public GameObject AreaVFX;

      public GameObject HealVFX;

      public float CollisionRadius;

      public LayerMask TargetLayer;

      public Vector2 VFXRotation;

      public Vector2 VFXOffset;

      public float DamageToHealRatio = 0.5f;

      public float DamagePerSecond = 30.0f;

      
      Collider2D[] hits;

      bool StartSlowing;

      GameObject RadiusVFXInstance;

      bool radiusVFXSet;

      CharacterStats sourceEntityStats;

      bool showHealVFX;

      public override void OnCombatMoveStart()
      {
         base.OnCombatMoveStart();
         // Cached here because every heal goes to the source's stats, and DrainLife relies on this
         // having run.
         sourceEntityStats = sourceEntity.GetComponent<CharacterStats>();
         hits = new Collider2D[10];
      }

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

         if (eventName == "Peak")
         {
            RadiusVFXInstance = AreaVFX.Spawn(sourceEntity.transform);
            // The effect is parented first and then moved in world space, so the offset is in
            // world units from the source.
            RadiusVFXInstance.transform.position = sourceEntity.transform.position + (Vector3)VFXOffset;
            RadiusVFXInstance.transform.eulerAngles = VFXRotation;
            StartSlowing = true;
         }
      }

      public override void OnUpdate()
      {
         base.OnUpdate();
         if (StartSlowing)
         {
            int hitsCount = Physics2D.OverlapCircleNonAlloc(sourceEntity.transform.position,
                                                            CollisionRadius, hits, TargetLayer);

            YagaDebug.DrawCircle(sourceEntity.transform.position, CollisionRadius, Color.red);
            if (hitsCount == 0)
            {
               return;
            }

            // Walks only the buffer entries filled on this frame.
            for (int i = 0; i < hitsCount; i++)
            {
               var hit = hits[i];
               if (hit != null && hit.transform != transform)
               {
                  BuffHolder b = hit.transform.GetComponent<BuffHolder>();
                  // The buff is given without the isometric distance check below, so any hit with
                  // a BuffHolder gets it.
                  if (b)
                  {
                     b.AddBuff(StaminaRegenerationBuff);
                  }

                  CharacterStats stats = hit.transform.GetComponent<CharacterStats>();
                  if (stats)
                  {
                     float dist = YagaMath.IsometricDistanceHack(hit.transform.position,
                                                                 sourceEntity.transform.position);
                     if (dist < CollisionRadius)
                     {
                        DrainLife(stats);
                     }
                  }
               }
            }
         }
      }

      void DrainLife(CharacterStats stats)
      {
         // Scales the per-second rate by this frame's game time: at 30 per second and 0.02
         // seconds, the target takes 0.6 damage. Each target in range is drained and heals the
         // source separately, so three targets give three heals.
         float amount = DamagePerSecond * YagaTime.GetElapsedGameTime(sourceEntity);
         stats.DealDamage(amount, false, sourceEntity);
         // The damage is multiplied by the ratio. With the default 0.5, 0.6 damage heals 0.3.
         Heal(amount * DamageToHealRatio);
         ShowHealVFX();
      }

      void Heal(float amount)
      {
         sourceEntityStats.HealUp(amount);
      }

      void ShowHealVFX()
      {
         // The flag is set on the first drain and stays set, so later drains do not spawn the heal
         // effect again.
         if (!showHealVFX)
         {
            showHealVFX = true;
            HealVFX.Spawn(sourceEntity.transform);
         }
      }

      public override void OnCanceled()
      {
         base.OnCanceled();
         StartSlowing = false;
         if (RadiusVFXInstance)
         {
            RadiusVFXInstance.Recycle();
         }
      }
   }
}
