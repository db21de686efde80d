/*
 * Drops gold at random intervals while the buff target performs one chosen combat move. Entity
 * events drive a flag: the named move starting sets isUnderground and resets the timer, and any
 * combat move finishing clears it. While the flag is set, each combat tick adds game time. Once
 * GoldDropInterval has passed, the buff rolls GoldDropChance for one gold pickup at the target.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    class DropGoldWhileUndeground : BuffEffect
    {
        [Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
        public string TargetCombatMove;

        [Range(0, 1)]
        public float GoldDropChance = .1f;

        /// <summary>
        /// This is the time between rolls. With an interval of 3 and a chance of 0.1, a roll
        /// happens every 3 units and gold drops about once every 30 on average.
        /// </summary>
        public float GoldDropInterval = 3f;

        CombatMoves cm;
        float timelapse = 0f;
        bool isUnderground = false;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            cm = buffTarget.GetComponent<CombatMoves>();

            buffTarget.RegisterForEvents(OnEntityEvents);
        }
        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            buffTarget.UnregisterFromEvents(OnEntityEvents);
        }

        void OnEntityEvents(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == GameEvents.FwEntityCombatMoveStarted)
            {
                // Reads the active move from the cached CombatMoves instead of the event args, so
                // the target needs a CombatMoves with an active move.
                if(cm.ActiveCombatMove.Settings.Name == TargetCombatMove)
                {
                    timelapse = 0f;
                    isUnderground = true;
                }
            }

            // Any finished combat move clears the flag, not only the target move.
            if (eventId == GameEvents.FwEntityDoneCombatMove)
            {
                timelapse = 0f;
                isUnderground = false;
            }
        }

        public override void OnBuffEvent(global::BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            // Base handling runs for every event before the drop logic.
            base.OnBuffEvent(eventId, buffTarget, other, hitResults);
            if(isUnderground)
            {
                if(eventId == BuffEvent.CombatTick)
                {
                    timelapse += YagaTime.GetElapsedGameTime(buffTarget);

                    if(timelapse >= GoldDropInterval)
                    {
                        // The timer resets to zero and discards the overshoot; after a failed
                        // roll, the next one still waits a full interval.
                        timelapse = 0;
                        if (MathHelpers.Chance01(GoldDropChance))
                        {
                            Globals.Instance.GameActions.SpawnItem(Strings.PickUps.GoldPickUp, buffTarget.transform.position, animation: Strings.Animations.WorldItemDrop);
                        }
                    }
                }
            }
        }
    }
}
