/*
 * Drops bread from the sky at the buff target when its willpower ratio falls below one half. It
 * drops at most once per dip and no sooner than TimeBetweenDrops after the buff starts or after
 * the previous drop. Two flags gate the drop: dropWasReset re-arms when the ratio rises above one
 * half, and timePassed is set once the timer reaches TimeBetweenDrops.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    class DropItemWhenHPLow: BuffEffect
    {
        public float TimeBetweenDrops = 10f;

        string uniqueName = "DropItemWhenHPLow";
        CharacterStats stats;
        bool timePassed;
        /// <summary>
        /// Starts armed, so the first dip below one half can drop once the timer has run.
        /// </summary>
        bool dropWasReset = true;
        float timelapse;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            stats = buffTarget.GetComponent<CharacterStats>();
        }

        public override void OnBuffEvent(global::BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            base.OnBuffEvent(eventId, buffTarget, other, hitResults);
            if(eventId == BuffEvent.CombatTick)
            {
                if (stats)
                {
                    // At exactly 0.5 neither branch fires, so both flags are left as they are.
                    if (stats.WillpowerRatio > .5f)
                    {
                        dropWasReset = true;
                    }
                    if(stats.WillpowerRatio < .5f)
                    {
                        if (dropWasReset && timePassed)
                        {
                            timePassed = false;
                            dropWasReset = false;
                            Globals.Instance.GameActions.SpawnItem(Strings.MagicItems.Bread, buffTarget.transform.position, animation: Strings.Animations.WorldItemFallFromSky);
                        }
                    }
                }

                // The timer runs only while a drop is not yet allowed and then waits for a drop to
                // use it up. With a TimeBetweenDrops of 10, nothing drops in the first 10 units of
                // tick time; after that, one drop falls at the next armed dip below one half.
                if (!timePassed)
                {
                    timelapse += YagaTime.GetElapsedGameTime(buffTarget);

                    if(timelapse >= TimeBetweenDrops)
                    {
                        timelapse = 0f;
                        timePassed = true;
                    }
                }
            }
        }
    }
}
