using UnityEngine.UI;
using yaga.code.game.behaviours;

namespace yaga.code.engine.ui
{
    /// <summary>
    /// A boss shown on the boss health UI: its stats, the bar's fill image and its entity.
    /// </summary>
    class BossHealth
    {
        public CharacterStats CharStats;
        public Image HealthBar;
        public Entity Entity;
    }
}
