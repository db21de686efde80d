/*
 * Spawns a gold pickup at the buff target once every Period of the target's game time, counted
 * through combat ticks.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    class DropGoldPeriodically: BuffEffect
    {
        public string GoldItemPickUp = Strings.PickUps.GoldPickUp;
        public float Period = 2f;

        private float timelapse;

        public override void OnBuffEvent(global::BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if(eventId == BuffEvent.CombatTick)
            {
                timelapse += YagaTime.GetElapsedGameTime(buffTarget);

                if(timelapse >= Period)
                {
                    // The counter resets to zero instead of subtracting Period, so extra time is
                    // lost. With a Period of 2 and a tick that reaches 2.3, the next drop still
                    // needs a full 2.
                    timelapse = 0f;

                    // Gives each drop a small leftward push plus a random vertical part between
                    // -0.1 and 0.1.
                    Vector2 initialSpeed = new Vector2(-.2f, Random.Range(-.1f, .1f));
                    Globals.Instance.GameActions.SpawnItem(GoldItemPickUp, buffTarget.transform.position, direction: initialSpeed, animation: Strings.Animations.WorldItemDrop);
                }
            }
        }
    }
}
