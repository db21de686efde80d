/*
 * Applies a slow buff to nearby targets for as long as the channel runs. The move start allocates
 * a ten-slot collider buffer, the "Peak" animation event spawns the area effect and switches on
 * the per-frame scan, and cancelling switches the scan off and recycles the effect. On each update
 * while the scan is on, qualifying targets in the circle receive the buff again.
 */
namespace yaga.code.game.behaviours
{
   using buffs;
   using combat.datatypes;
   using engine;
   using game.utils;

   using UnityEngine;

   public class CM_SamovilaIrinaChanneling : CombatMoveScript
   {
      public Buff SamovilaIriniaSlowDown;

      public GameObject AreaVFX;

      public float CollisionRadius;

      public LayerMask TargetLayer;

      public Vector2 VFXRotation;

      public Vector2 VFXOffset;

      Collider2D[] hits;

      bool StartSlowing;

      GameObject RadiusVFXInstance;

      bool radiusVFXSet;

      public override void OnCombatMoveStart()
      {
         base.OnCombatMoveStart();
         // Reused by the non-allocating overlap query on each frame, so at most ten colliders are
         // reported per query.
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
            // The effect is parented to the source and placed at the source's position plus the
            // offset.
            RadiusVFXInstance = AreaVFX.Spawn(sourceEntity.transform, sourceEntity.transform.position + (Vector3)VFXOffset);
            RadiusVFXInstance.transform.eulerAngles = VFXRotation;
            // OnUpdate skips the scan until this is set, so no slow is applied before the
            // animation peak.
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

            foreach (var hit in hits)
            {
               // Skips empty slots and any collider on this component's own transform.
               if (hit != null && hit.transform != transform)
               {
                  BuffHolder br = hit.transform.GetComponent<BuffHolder>();
                  if (br)
                  {
                     float dist = YagaMath.IsometricDistanceHack(hit.transform.position,
                                                                 sourceEntity.transform.position);
                     // This is a second filter on top of the circle query: the collider must also
                     // lie within the radius by the isometric distance measure.
                     if (dist < CollisionRadius)
                     {
                        br.AddBuff(SamovilaIriniaSlowDown);
                     }
                  }
               }
            }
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
