using yaga.code.game.combat;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.buffs {
    /// <summary>
    /// Deal extra pure damage, scaled by the player's bad luck, whenever the holder hits another entity
    /// </summary>
    [UnityEngine.AddComponentMenu("Yaga/Buffs/Buff - Add Bad Luck to Damage")]
    class AddBadLuckToDamage : BuffEffect {

        public float Multiplier = 0.1f;

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResult = null) {
            switch (eventId) {
                case BuffEvent.HasHitOther:
                    // Bonus damage equals the player's BadLuck times Multiplier; with BadLuck 20
                    // and 0.1 that is 2 pure damage per hit.
                    CombatRules.DealPureDamage(other, YagaGame.CurrentGame.Player.BadLuck * Multiplier);
                    break;
            }
            base.OnBuffEvent(eventId, buffTarget, other);
        }
    }
}
