/*
 * After the configured animation event, posts a series of spawn-move-damager events, one every
 * TimeBetweenProjectiles seconds of the source's game time, until ProjectileCount have been
 * posted.
 */
namespace yaga.code.game.combat.moves
{
   using datatypes;
   using static yaga.code.game.Strings;
   using UnityEngine;
   using game.utils;

   class CM_SpawnMultipleDamagersOnAnimationEvent : CombatMoveScript
   {
      [YagaProperty(typeof(Strings.AnimationEvents))]
      public string AnimationEvent = string.Empty;

      public int ProjectileCount = 3;

      public float TimeBetweenProjectiles = 0.1f;

      bool throwing;

      float elapsed;

      float projectilesLaunched;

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
         }
      }

      public override void OnUpdate()
      {
         base.OnUpdate();

         if (!throwing)
         {
            return;
         }

         // The first post comes on the first update after the event. With the defaults of 3 and
         // 0.1, the three posts fall roughly 0.1 seconds apart, rounded up to whole frames.
         if (elapsed <= 0.0f)
         {
            entity.PostSelfEvent(EventMessages.OnSpawnMoveDamager, null);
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
