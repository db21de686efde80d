/*
 * Keeps a willpower bar and its current and maximum texts in step with the player's
 * CharacterStats, rounding both numbers up. Update refreshes them every frame once stats are
 * bound. It then processes persistent NewPlayerSpawned events under this controller's key, and
 * those events rebind the display to the new player's stats.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.ui
{
    class UIWillpowerController : MonoBehaviour
    {
        public TextMeshProUGUI HPCurrentValue;
        public TextMeshProUGUI HPMaxValue;

        public Image IvanHealthBar;
        private CharacterStats ivanStats;

        public void SetStats(CharacterStats stats)
        {
            ivanStats = stats;
            IvanHealthBar.fillAmount = ivanStats.WillpowerRatio;
            // Values are rounded up for display, so 12.1 willpower shows as "13".
            HPCurrentValue.text = Mathf.Ceil(ivanStats.CurrentWillpower).ToString();
            HPMaxValue.text = Mathf.Ceil(ivanStats[Stat.MaxWillpower]).ToString();
        }

        void Update()
        {
            if (ivanStats && IvanHealthBar)
            {
                IvanHealthBar.fillAmount = ivanStats.WillpowerRatio;
                HPCurrentValue.text = Mathf.Ceil(ivanStats.CurrentWillpower).ToString();
                HPMaxValue.text = Mathf.Ceil(ivanStats[Stat.MaxWillpower]).ToString();
            }

            // This runs even before any stats are bound, which lets the first spawn event supply
            // them.
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.NewPlayerSpawned, "UIWillpowerController", OnNewPlayerSpawned);
        }

        private void OnNewPlayerSpawned(YagaEventArgs eventArgs)
        {
            var ev = eventArgs as PlayerRefEventArgs;
            var stats = ev.Player.GetComponent<CharacterStats>();
            // Rebinding is skipped when the spawned player carries the stats already shown.
            if (stats != ivanStats)
            {
                SetStats(stats);
            }
        }
    }
}
