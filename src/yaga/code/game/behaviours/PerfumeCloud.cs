using yaga.code.engine;
using yaga.code.game.buffs;
using UnityEngine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// Perfume cloud, a zone that slows the entities inside it
    /// </summary>
    class PerfumeCloud : BuffCloud
    {
        [Header("Forwarded to Stats Modifier Buff")]
        public float SpeedMultiplier = .5f;
        public float SpeedBonus;

        protected override void ApplyEffectOnEntity(Entity entity)
        {
            BuffHolder holder = entity.GetComponent<BuffHolder>();
            if (holder == null)
            {
                return;
            }

            // Settings are written to the created buff's modifier. The default 0.5 multiplier
            // halves the speed.
            holder.AddAndCustomizeBuff(Buff, (buff) =>
            {
                StatModifierBuff modifier = buff.GetComponent<StatModifierBuff>();
                modifier.Multiplier = SpeedMultiplier;
                modifier.Bonus = SpeedBonus;
            }, BuffLifeTime);
        }
    }
}
