/*
 * Adds a bonus hit, sized by the player's coin count, whenever the buffed entity hits another. The
 * damage is the square root of coins times Multiplier, dealt directly to the target's
 * CharacterStats and announced through a global GOLD_BONUS_DMG event. Hit and kill events follow
 * when it finishes the target.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.behaviours;
using yaga.code.game.utils;
using yaga.code.game.quests;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add Stats")]
    internal class AddGoldToDamage : BuffEffect
    {
        public float Multiplier = 1f;
        
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResult = null)
        {
            if (eventId == BuffEvent.HasHitOther)
            {
                // Example: 100 coins with Multiplier 1 gives 10 damage; 400 coins with Multiplier
                // 0.25 also gives 10.
                var damage  = Mathf.Pow(YagaGame.CurrentGame.Player.NrOfCoins * Multiplier, 0.5f);
                var targetCharStats = other.GetComponent<CharacterStats>();
                
                // Targets already at zero willpower take no bonus, so the events below fire only
                // for the hit that brings willpower to zero or below.
                if (targetCharStats.CurrentWillpower > 0)
                {
                    targetCharStats.DealDamage(damage, false, buffTarget);
                    
                    Globals.Instance.Events.PostPersistentEvent(game.CharacterStatsEvents.GOLD_BONUS_DMG, new GoldBonusDamageEventArgs{GoldDamage = damage});
                    if (targetCharStats.CurrentWillpower <= 0)
                    {
                        buffTarget.PostSelfEvent(CharacterEvents.ENEMY_HIT, hitResult);
                        
                        // ENEMY_KILL needs the Enemy tag; other targets still produce ENEMY_HIT.
                        if (other.HasTag(Strings.EntityTags.Enemy))
                        {
                            buffTarget.PostSelfEvent(CharacterEvents.ENEMY_KILL, hitResult);
                        }
                    }
                }
            }
            
            base.OnBuffEvent(eventId, buffTarget, other, null);
        }
    }
}
