namespace yaga.code.game
{
    /// <summary>
    /// A stat's base value with the modifiers gathered for it: multipliers compose by product and
    /// bonuses by sum, so base 10 with multipliers 1.5 and 2 and bonus 2 gives 32.
    /// </summary>
    public class RawStat
    {
        private float baseValue;
        private float multiplier = 1f;
        private float bonus;

        public RawStat(float baseValue)
        {
            Reset(baseValue);
        }

        /// <summary>
        /// Sets a new base value and drops every modifier.
        /// </summary>
        public void Reset(float newBaseValue)
        {
            baseValue = newBaseValue;
            multiplier = 1f;
            bonus = 0f;
        }

        public void ApplyModifiers(float modMultiplier, float modBonus)
        {
            multiplier *= modMultiplier;
            bonus += modBonus;
        }

        public float ComputeValue()
        {
            return baseValue * multiplier + bonus;
        }
    }
}
