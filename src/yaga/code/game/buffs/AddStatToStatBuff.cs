/*
 * Copies the current value of one of the target's stats onto another stat as a modifier for as
 * long as the buff lasts.
 */
using yaga.code.game.behaviours;
using UnityEngine;
using yaga.code.engine;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add Stats")]
    class AddStatToStatBuff : BuffEffect
    {
        public float MaxValueToBeApplied;
        public Stat StatToBeApplied;
        public Stat AppliesTo;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            CharacterStats cs = buffTarget.GetComponent<CharacterStats>();
            // A MaxValueToBeApplied of zero means no cap; otherwise the smaller value wins. With a
            // cap of 5 and a source stat of 8, the result is 5. The value is read once, at apply
            // time.
            float val = MaxValueToBeApplied != 0 ? Mathf.Min(MaxValueToBeApplied, cs[StatToBeApplied]) : cs[StatToBeApplied];
            cs.AddStatMod(RuntimeUniqueId, AppliesTo, 1f, val);
        }

        public override void OnRemoved(Entity buffTarget)
        {
            // Removes the modifier added in OnApply, found by the same RuntimeUniqueId.
            buffTarget.GetComponent<CharacterStats>().RemoveStatMod(RuntimeUniqueId);
            base.OnRemoved(buffTarget);
        }
    }
}
