/*
 * Rewards parries made during one chosen combat move with possible gold and body part drops at the
 * parried target. OnApply caches the target's CombatMoves. Each combat tick polls the global event
 * system for damage-parried events under uniqueName and passes each one to HandleParryEvent, which
 * checks the active move by name.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    class DropGoldOnShieldParry : BuffEffect
    {
        [Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
        public string TargetCombatMove;

        /// <summary>
        /// Both chances run from 0 to 1 and are rolled independently, so one parry can drop gold, a
        /// body part, both or neither. At 0.3 each, both drop about 9% of the time.
        /// </summary>
        [Range(0, 1)]
        public float GoldDropChance = .3f;
        [Range(0, 1)]
        public float BodyPartDropChance = .3f;

        string uniqueName = "DropGoldOnShieldParry";

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            cm = buffTarget.GetComponent<CombatMoves>();
        }

        public override void OnBuffEvent(global::BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            base.OnBuffEvent(eventId, buffTarget, other, hitResults);
            if (eventId == BuffEvent.CombatTick)
            {
                // Parries are handled when this tick polls them, and they are checked against
                // whichever move is active at that moment.
                Globals.Instance.Events.ProcessPersistentEvents(GameEvents.FwDamageParried, uniqueName, HandleParryEvent);
            }
        }

        /// <summary>
        /// Set in OnApply. It is declared here, between the methods, but works like the other
        /// fields.
        /// </summary>
        CombatMoves cm;

        void HandleParryEvent(YagaEventArgs eventArgs)
        {
            if (cm)
            {
                if (cm.ActiveCombatMove != null)
                {
                    // The move name must match exactly; a parry during any other move drops
                    // nothing.
                    if (cm.ActiveCombatMove.Settings.Name == TargetCombatMove)
                    {
                        ParryEffectArgs ea = eventArgs as ParryEffectArgs;
                        if (MathHelpers.Chance01(GoldDropChance))
                        {
                            Globals.Instance.GameActions.SpawnItem(Strings.PickUps.GoldPickUp, ea.Target.transform.position, animation: Strings.Animations.WorldItemDrop);
                        }
                        if (MathHelpers.Chance01(BodyPartDropChance))
                        {
                            Globals.Instance.GameActions.SpawnItem(Strings.PickUps.BodyPartPickUp, ea.Target.transform.position, animation: Strings.Animations.WorldItemDrop);
                        }
                    }
                }
            }
        }
    }

}
