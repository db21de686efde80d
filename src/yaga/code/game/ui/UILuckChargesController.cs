/*
 * Fills a luck bar image from the tracked character's luck ratio each frame and colors it green,
 * yellow or red by that ratio. It also shakes the bar and plays a sound when an interaction is
 * refused as restricted. The tracked stats are replaced when a PlayerSpawned event brings a
 * different player.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.enums;
using yaga.code.game.utils;

namespace yaga.code.game.ui
{
    class UILuckChargesController : MonoBehaviour
    {
        public GameObject LuckMarkTemplate;

        /// <summary>
        /// Set through SetCharacterStats or a spawn event; while it is null the bar is left
        /// untouched.
        /// </summary>
        CharacterStats characterStats;
        Image luckBar;

        float oldMaxLuckCharges;
        bool isDuringLuckFlashing = false;

        private YagaBusSystem.FrameEventCallback OnNewPlayerSpawned_cb;
        private YagaBusSystem.FrameEventCallback ShakeLuckBar_cb;

        public void SetCharacterStats(CharacterStats stats)
        {
            characterStats = stats;
        }

        void Start()
        {
            
            OnNewPlayerSpawned_cb = OnNewPlayerSpawned;
            ShakeLuckBar_cb = ShakeLuckBar;

            luckBar = GetComponent<Image>();
        }

        // Update is called once per frame
        void Update()
        {
            if (luckBar && characterStats)
            {
                luckBar.fillAmount = characterStats.LuckRatio;
                UpdateBadLuckMeterColor();
            }

            if (characterStats)
            {
                bool requiresLuckBarUpdate = false;
                requiresLuckBarUpdate |= (characterStats[Stat.MaxBadLuck] != oldMaxLuckCharges);
            }

            // Both events are drained under the "luck_bar" subscriber key, even before any stats
            // are known.
            Globals.Instance.Events.ProcessPersistentEvents(EventType.PlayerSpawned, "luck_bar", OnNewPlayerSpawned_cb);
            Globals.Instance.Events.ProcessPersistentEvents(EventType.YagaEvent_IvanStartInteractingWithRestricted, "luck_bar", ShakeLuckBar_cb);
        }

        /// <summary>
        /// The sound plays on every restricted attempt, but a shake only starts when none is
        /// running. The flag is cleared by ShakeDone when the one-second shake (strength 30,
        /// vibrato 10) completes.
        /// </summary>
        void ShakeLuckBar(YagaEventArgs eventArgs)
        {
            YagaEventsHelper.PostUISoundEvent(UISfx.LuckNotAvailable);

            if (isDuringLuckFlashing)
            {
                return; // Don't do anything is the bat has already been is flashing
            }

            isDuringLuckFlashing = true;
            var tween = luckBar.transform.DOShakePosition(1, 30, 10);
            tween.OnComplete(ShakeDone);
        }

        void OnNewPlayerSpawned(YagaEventArgs eventArgs)
        {
            PlayerRefEventArgs playerRefEvent = eventArgs as PlayerRefEventArgs;
            CharacterStats stats = playerRefEvent.Player.GetComponent<CharacterStats>();
            if (stats != characterStats)
                SetCharacterStats(stats);
        }

        void ShakeDone()
        {
            isDuringLuckFlashing = false;
        }

        /// <summary>
        /// Thresholds: a ratio of 0.2 is green, 0.5 is yellow, and 0.7 or higher is red because 0.7
        /// fails the second test.
        /// </summary>
        void UpdateBadLuckMeterColor()
        {
            if (characterStats.LuckRatio < 0.3f)
            {
                luckBar.color = Color.green;
            }
            else if (characterStats.LuckRatio < 0.7f)
            {
                luckBar.color = Color.yellow;
            }
            else
            {
                luckBar.color = Color.red;
            }
        }

    }
}
