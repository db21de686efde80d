using System;

namespace yaga.code.game
{
    /// <summary>
    /// One modifier on a character stat, keyed by the id of whatever added it: the stat becomes
    /// base * Multiplier + Bonus.
    /// </summary>
    [Serializable]
    public class StatMod
    {
        public string Source_id;
        public Stat Stat;
        public float Multiplier = 1f;
        public float Bonus;
    }
}
