/*
 * After the configured animation event, posts spawn-damager events in directions spread evenly
 * around the source, one per interval. The event resets the counters, picks a random start point
 * and precomputes the cosine and sine for a step of 360 / ProjectileCount degrees. Each update
 * then rotates the point by that step and posts it as the attack direction, until the count is
 * reached.
 */
namespace yaga.code.game.combat.moves
{
    using UnityEngine;
    using static yaga.code.game.Strings;
    using yaga.code.engine;
    using yaga.code.game.combat.datatypes;
    using yaga.code.game.utils;

    public class CM_SpawnProjectilesOnEvent : CombatMoveScript
    {
        [YagaProperty(typeof(Strings.AnimationEvents))]
        public string AnimationEvent = string.Empty;

        public float Angle = 45.0f;

        public int ProjectileCount = 3;

        /// <summary>
        /// With the default of zero, a spawn is posted on every update until the count is reached.
        /// </summary>
        public float TimeBetweenProjectiles;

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
                // The start point is random within a square. Rotation keeps its length, so all
                // directions in one burst share it; with four projectiles, the step is 90 degrees.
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

            if (elapsed <= 0.0f)
            {
                float currentX = 0.0f;
                float currentY = 0.0f;

                currentX = currentPoint.x * cos - currentPoint.y * sin;
                currentY = currentPoint.y * cos + currentPoint.x * sin;
                currentPoint = new Vector2(currentX, currentY);

                entity.PostSelfEvent(YagaEvents.SpawnDamager, new SpawnDamagerEventArgs { AttackDirection = currentPoint });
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
