/*
 * Drives a flame breath that turns gradually toward the current target and is cut short at the
 * first obstacle. The move start records the facing and an initial aim from the mirrored
 * ground-reflection offset to the target. The "Peak" event spawns the flame and its ground
 * reflection, spawns an arc damager, then aims and sizes them, and each update repeats the aiming
 * and sizing. Aiming turns the stored direction by at most a fixed angle per frame. Sizing
 * raycasts along that direction to shorten the arc, the particle reach and the reflection's width.
 * Ending or cancelling the move recycles both effects.
 */
namespace yaga.code.game.combat.moves
{
   using datatypes;
   using damagers;
   using components;
   using engine;
   using game.utils;
   using game.buffs;

   using UnityEngine;
   using System;
   public class CM_SamovilaIrinaFlame : CombatMoveScript
   {
      public GameObject Flame;
      public Vector2 FlameOffset;
      public GameObject FlameGroundReflection;

      public Vector2 FlameGroundReflectionOffset;

      public float DamagerXPositionOffset = 1.0f;

      public LayerMask DamagerTargetLayer;

      public LayerMask CheckingDistanceLayer;
      public float TurnRateMultiplier = 1.0f;

      public float TurnRateBase = 1.0f;

      GameObject FlameInstance;

      GameObject FlameGroundReflectionInstance;

      Vector3 attackDirection;

      bool facingRight;

      bool damagerStarted;

      DMG_Arc damagerScript;

      Damager damager;

      SamovilaFireBreathParticles fireParticlesEmitter;

      RaycastHit2D[] hits;

      float initialGroundEffectXScale;
      float initialArcRadius;

      public override void OnCombatMoveStart()
      {
         base.OnCombatMoveStart();
         hits = new RaycastHit2D[10];
         // A zero facing counts as right, and every offset below is mirrored on x when facing
         // left.
         facingRight = sourceEntity.GetComponent<MovementData>().Facing.x >= 0;

         Vector3 VFXoffset = !facingRight ? new Vector2(FlameGroundReflectionOffset.x * -1f, FlameGroundReflectionOffset.y) : FlameGroundReflectionOffset;
         // Seeds the stored direction that GetFinalAttackDirection turns from on each frame.
         attackDirection = state.CurrentTarget.transform.position - (sourceEntity.transform.position + VFXoffset);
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
            // The order matters: aiming needs the flame instances and the damager script, and
            // sizing also needs the initial radius, scale and particle emitter that these calls
            // store.
            SpawnVFX();

            SpawnDamager();
            UpdateAttackDirection();
            UpdateDamagerAndVFXSizes();
            // Set last so that OnUpdate never aims or sizes before the instances exist.
            damagerStarted = true;
         }
      }

      public override void OnUpdate()
      {
         base.OnUpdate();
         if (damagerStarted)
         {
            UpdateAttackDirection();
            UpdateDamagerAndVFXSizes();
         }
      }

      public override void OnCombatMoveEnd()
      {
         base.OnCombatMoveEnd();

         if (FlameInstance)
         {
            FlameInstance.Recycle();
         }

         if (FlameGroundReflectionInstance)
         {
            FlameGroundReflectionInstance.Recycle();
         }
      }

      public override void OnCanceled()
      {
         base.OnCanceled();
         if (FlameInstance)
         {
            FlameInstance.Recycle();
         }

         if (FlameGroundReflectionInstance)
         {
            FlameGroundReflectionInstance.Recycle();
         }
      }

      void UpdateAttackDirection()
      {
         attackDirection = GetFinalAttackDirection();

         // compute VFX rotation and apply it to both the regular VFX and its ground reflection
         float VFXangle = 57.29578f * Mathf.Atan2(attackDirection.y, attackDirection.x);
         // Rotations are rebuilt from identity on each frame, so turns do not accumulate. The
         // flame gets a fixed 90 degree turn about its up axis before the aim angle, while the
         // reflection gets only the aim angle, with the opposite sign.
         FlameInstance.transform.rotation = Quaternion.identity;
         FlameInstance.transform.Rotate(FlameInstance.transform.up, 90.0f);
         FlameInstance.transform.Rotate(FlameInstance.transform.forward, -VFXangle);

         FlameGroundReflectionInstance.transform.rotation = Quaternion.identity;
         FlameGroundReflectionInstance.transform.Rotate(FlameGroundReflectionInstance.transform.forward, VFXangle);

         damagerScript.AttackData.Direction = attackDirection.normalized;
      }

      Vector2 GetFinalAttackDirection()
      {
         float dt = YagaTime.GetElapsedGameTime(entity);
         float currentAngle = 57.29578f * Mathf.Atan2(attackDirection.y, attackDirection.x);

         Vector3 VFXoffset = !facingRight ? new Vector2(FlameGroundReflectionOffset.x * -1f, FlameGroundReflectionOffset.y) : FlameGroundReflectionOffset;

         Vector2 directionToTarget = state.CurrentTarget.transform.position - (sourceEntity.transform.position + VFXoffset);
         float desiredAngle = 57.29578f * Mathf.Atan2(directionToTarget.y, directionToTarget.x);

         // This is the turn limit in degrees: the multiplied rate is read as radians per second
         // and converted with the radians-to-degrees factor. With both rates at 1 and a 0.02
         // second frame, the aim turns at most about 1.15 degrees, so a target 90 degrees away
         // takes roughly 79 frames to reach.
         float deltaIncrement = 57.29578f * TurnRateMultiplier * TurnRateBase * dt;
         // MoveTowardsAngle takes the shorter way round, and the result is turned back to radians
         // for the cosine and sine below.
         currentAngle = Mathf.Deg2Rad * Mathf.MoveTowardsAngle(currentAngle, desiredAngle, deltaIncrement);

         // Components are rounded to three decimals before normalising; for example, an angle of
         // 30 degrees gives (0.866, 0.5).
         Vector2 finalDirection = new Vector2((float)Math.Round(Mathf.Cos(currentAngle), 3),
                                                 (float)Math.Round(Mathf.Sin(currentAngle), 3));
         return finalDirection.normalized;
      }

      void SpawnDamager()
      {
         // The damager is spawned from the content entry with id "Arc" and shifted along x by the
         // mirrored offset.
         var damagerId = Globals.Content.Damagers.GetById("Arc");
         Vector2 damagerOffset = new Vector2(facingRight ? DamagerXPositionOffset : -DamagerXPositionOffset, 0);
         var damagerInstanceData = damagerId.Spawn(sourceEntity.transform.position + (Vector3)damagerOffset);
         damagerScript = damagerInstanceData.GetComponent<DMG_Arc>();
         // This reads the Damager on this move's own object, not on the spawned instance. Its data
         // supplies the starting radius and the attack values.
         damager = GetComponent<Damager>();

         // save values for future usage (when the direction is updated per frame)
         initialArcRadius = damager.DamagerData.ArcRadius;

         var damageValues = CombatRules.ComputeAttackValues(sourceEntity, damager, null);
         damagerScript.SetProperties(
             damager.DamagerData,
             damageValues,
             new CombatMoveInstanceData(),
             1.0f);

         damagerScript.Configure(
            sourceEntity,
            new CombatMoveData(),
            GetFinalAttackDirection().normalized,
            DamagerTargetLayer, null);
      }

      void SpawnVFX()
      {
         FlameInstance = Flame.Spawn(sourceEntity.transform);
         fireParticlesEmitter = FlameInstance.GetComponent<SamovilaFireBreathParticles>();
         FlameInstance.transform.localPosition = !facingRight ? new Vector2(FlameOffset.x * -1f, FlameOffset.y) : FlameOffset;

         // spawning the VFX's ground reflection
         FlameGroundReflectionInstance = FlameGroundReflection.Spawn(sourceEntity.transform);
         FlameGroundReflectionInstance.transform.localPosition = !facingRight ? new Vector2(FlameGroundReflectionOffset.x * -1f, FlameGroundReflectionOffset.y) : FlameGroundReflectionOffset;

         initialGroundEffectXScale = FlameGroundReflectionInstance.transform.localScale.x;
      }

      /*
         updating the VFX and damager's dimensions
         makes them the VFX to deal damage as soon as it hits the first target detected by raycast
      */
      void UpdateDamagerAndVFXSizes()
      {
         // raycast from the ground effect's position to the arc's other side to see if there are hits
         Vector2 pos = FlameGroundReflectionInstance.transform.position;
         Vector2 attackDirection = GetFinalAttackDirection();
         // The ray starts at the reflection's position and is limited to the initial radius. At
         // most ten hits are written, and only the first entry is used.
         int hitsCount = Physics2D.RaycastNonAlloc(pos,
                                                   attackDirection.normalized,
                                                   hits,
                                                   initialArcRadius,
                                                   CheckingDistanceLayer);

         float newArcRadius = initialArcRadius;

         if (hitsCount > 0)
         {
            // A hit tagged Player keeps the full radius unless the shield check below shortens it.
            if (hits[0].transform.gameObject.tag == "Player")
            {
               Entity entity = hits[0].transform.GetComponent<Entity>();
               if (entity.HasTag("shield"))
               {
                  // A shielded entity stops the flame at its own position only when it faces the
                  // reflection: standing to its right while facing left, or to its left while
                  // facing right.
                  if (entity.transform.position.x > FlameGroundReflectionInstance.transform.position.x && entity.GetComponent<MovementData>().Facing.x < 0)
                  {
                     newArcRadius = Vector2.Distance(FlameGroundReflectionInstance.transform.position, hits[0].transform.position);
                  }
                  else if (entity.transform.position.x < FlameGroundReflectionInstance.transform.position.x && entity.GetComponent<MovementData>().Facing.x > 0)
                  {
                     newArcRadius = Vector2.Distance(FlameGroundReflectionInstance.transform.position, hits[0].transform.position);
                  }
               }
            }
            else
            {
               // Any other hit stops the flame at the hit point plus 0.15. With an initial radius
               // of 5 and a wall 3 units away, the radius becomes 3.15.
               newArcRadius = Vector2.Distance(pos, hits[0].point);
               newArcRadius += 0.15f;
            }
         }

         // The particle reach is capped at the initial radius, while the damager below gets the
         // uncapped value.
         fireParticlesEmitter.MaxDistance = Mathf.Min(newArcRadius, initialArcRadius);

         // update fire VFX (part that actually makes damage) size and ground effect size
         float newLocalXScale = (initialGroundEffectXScale * fireParticlesEmitter.MaxDistance) / initialArcRadius;
         Vector2 currentLocalScale = FlameGroundReflectionInstance.transform.localScale;
         FlameGroundReflectionInstance.transform.localScale = new Vector2(newLocalXScale, currentLocalScale.y);

         damagerScript.UpdateArcRadius(newArcRadius);
      }
   }
}
