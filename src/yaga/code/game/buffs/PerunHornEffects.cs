/*
 * Requests rain when applied and, while active, strikes one living target near the bearer with the
 * lightning prefab each time LightningInterval of game time has built up. The weather in effect at
 * apply time is saved and requested again on removal, so the rain lasts only as long as the buff.
 * The timer advances on Update buff events, and the target search reuses a ten-slot collider
 * buffer allocated in OnApply.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    /// <summary>
    /// Summons rain while active and periodically strikes a living target nearby with lightning
    /// </summary>
    [AddComponentMenu("Yaga/Buffs/Buff - Add available state")]
    class PerunHornEffects : BuffEffect
    {
        public float TargetSearchRadius = 10;
        public float LightningInterval = 5;
        public GameObject LighningBolt;
        public LayerMask CollisionLayer;

        private float timelapse = 0;
        private Collider2D[] hits;
        private WeatherConditions currentWeather;


        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            this.hits = new Collider2D[10];
            // Captured before UpdateWeatherConditions requests rain, so that OnRemoved can restore
            // it.
            this.currentWeather = YagaGame.CurrentGame.MapTransition.CurrentWeather;
            UpdateWeatherConditions();
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.Update)
            {
                this.timelapse += YagaTime.GetElapsedGameTime(buffTarget);
                if(this.timelapse >= this.LightningInterval)
                {
                    var entityToHit = CheckAreaAroundIvan(buffTarget);
                    // The timer resets only when a target is found. With no living target it stays
                    // above the interval, and the strike fires on the first Update that finds one.
                    if (entityToHit != null)
                    {
                        this.timelapse = 0;
                        this.LighningBolt.Spawn(entityToHit.transform.position);
                    }
                    
                }

            }
            base.OnBuffEvent(eventId, buffTarget, other);
        }
        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            var weatherEvent = new WeatherEffectsEventArgs();
            weatherEvent.NewWeatherConditions = currentWeather;
            Globals.Instance.Events.PostPersistentEvent(GameEvents.OnRequestWeatherChanges, weatherEvent);
          
        }

        private Transform CheckAreaAroundIvan(Entity buffTarget)
        {
            // The non-alloc query fills at most the ten slots of hits. The first collider with a
            // CharacterState that is not Dead wins, so the choice follows the query's order, not
            // distance.
            int numHits = Physics2D.OverlapCircleNonAlloc(buffTarget.transform.position, TargetSearchRadius, hits, CollisionLayer);

            for (int i = 0; i < numHits; i++)
            {
                if (hits[i] == null)
                    continue;

                var currentHit = hits[i].GetComponent<CharacterState>();

                if (currentHit && !currentHit.HasActiveState(LifecycleState.Dead))
                {
                    return currentHit.transform;
                }
            }
            return null;
        }

        private void UpdateWeatherConditions()
        {
            var weatherEvent = new WeatherEffectsEventArgs();
            weatherEvent.NewWeatherConditions = WeatherConditions.Rain;
            Globals.Instance.Events.PostPersistentEvent(GameEvents.OnRequestWeatherChanges, weatherEvent);
        }

    }
}
