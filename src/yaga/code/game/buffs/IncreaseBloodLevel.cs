/*
 * Raises blood spill intensity while the buff is active by posting a persistent
 * OnBloodSpillIntensity event carrying BloodSpillBonus on apply and the same amount negated on
 * removal. A listener that sums the two deltas ends back where it started.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Increase crit rate and blood level")]
    class IncreaseBloodLevel : BuffEffect
    {
        public int BloodSpillBonus = 2;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            
            var eventData = new BloodSpillIntensityEventArgs();
            eventData.BloodSpillIntensity = this.BloodSpillBonus;
            Globals.Instance.Events.PostPersistentEvent(GameEvents.OnBloodSpillIntensity, eventData);

        }
        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            
            var eventData = new BloodSpillIntensityEventArgs();
            // The negation makes this delta cancel the one posted in OnApply. If BloodSpillBonus
            // changes between apply and removal, the two no longer balance.
            eventData.BloodSpillIntensity = -this.BloodSpillBonus;
            Globals.Instance.Events.PostPersistentEvent(GameEvents.OnBloodSpillIntensity, eventData);
        }

    }
}
