/*
 * After the configured animation event, spreads a burst of damager spawns evenly around the
 * source, one per interval. The event resets the counters, picks a random start point and
 * precomputes the rotation for one step of 360 / ProjectileCount degrees. Each update then rotates
 * the point by that step and posts a spawn event carrying it as the attack direction, until the
 * count is reached.
 */
namespace yaga.code.game.combat.moves
{
   using datatypes;
   using engine;
   using UnityEngine;
   using game.utils;
   using static yaga.code.game.Strings;

   public class CM_SpawnDamagerAroundOnAnimationEvent : CombatMoveScript
   {
      [YagaProperty(typeof(Strings.AnimationEvents))]
      public string AnimationEvent = string.Empty;

      public int ProjectileCount = 3;

      public float TimeBetweenProjectiles = 0.1f;

      bool throwing;

      float elapsed;

      float projectilesLaunched;

      float angleBetweenPoints;

      Vector2 currentPoint;

      float cos;

      float sin;

      public override void OnAnimationEvent(
         string animationName,
         string eventName,
         float floatParam,
         int intParam,
         string stringParam)
      {
         if (eventName == AnimationEvent)
         {
            throwing = true;
            elapsed = 0;
            projectilesLaunched = 0;
            angleBetweenPoints = 360.0f / ProjectileCount;
            // The start point is random within a square and is not normalised. Rotation keeps its
            // length, so every direction in a burst has that length.
            currentPoint = new Vector2(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
            float radians = angleBetweenPoints * Mathf.Deg2Rad;
            cos = Mathf.Cos(radians);
            sin = Mathf.Sin(radians);
         }
      }

      public override void OnUpdate()
      {
         base.OnUpdate();

         if (!throwing)
         {
            return;
         }

         // Elapsed starts at zero, so the first spawn happens on the first update after the event.
         if (elapsed <= 0.0f)
         {
            float currentX = 0.0f;
            float currentY = 0.0f;

            // This is a standard 2D rotation; with three projectiles, the directions are 120
            // degrees apart.
            currentX = currentPoint.x * cos - currentPoint.y * sin;
            currentY = currentPoint.y * cos + currentPoint.x * sin;
            currentPoint = new Vector2(currentX, currentY);

            entity.PostSelfEvent(
            EventMessages.OnSpawnMoveDamager,
            new SpawnDamagerEventArgs { AttackDirection = currentPoint });
            projectilesLaunched += 1;
            elapsed = TimeBetweenProjectiles;
            if (projectilesLaunched >= ProjectileCount)
            {
               throwing = false;
            }
         }

         elapsed -= YagaTime.GetElapsedGameTime(sourceEntity);
      }
   }
}
