/*
 * Mirrors one CharacterStats' stamina in a fill bar and two labels, binds to the stats of the
 * player named by each PlayerSpawned event, and shakes the bar on request. Update compares the
 * bar's fill and the cached maximum with the stats and rewrites the bar and labels only when
 * either differs. The labels round up, so a current stamina of 12.3 shows as 13. The shake event
 * always plays a sound but starts a new shake only when none is running.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.game.behaviours;
using yaga.code.game.enums;
using UnityEngine.SceneManagement;
using yaga.code.engine.systems;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.ui
{
    public class UIStaminaController : MonoBehaviour
    {
        public TextMeshProUGUI StaminaCurrentValue;
        public TextMeshProUGUI StaminaMaxValue;
        public Image IvanStaminaBar;

        private CharacterStats characterStats;
        private bool uiAvailable;
        private bool isDuringStaminaFlashing;
        /// <summary>
        /// Last MaxStamina written to the label, kept to catch a maximum change that leaves the
        /// ratio the same.
        /// </summary>
        private float maxStamina;

        private YagaBusSystem.FrameEventCallback OnNewPlayerSpawned_cb;
        private YagaBusSystem.FrameEventCallback ShakeStaminaBar_cb;

        public void SetStats(CharacterStats stats)
        {
            characterStats = stats;
            IvanStaminaBar.fillAmount = characterStats.StaminaRatio;
            StaminaCurrentValue.text = Mathf.Ceil(characterStats.CurrentStamina).ToString();
            StaminaMaxValue.text = Mathf.Ceil(characterStats[Stat.MaxStamina]).ToString();
            maxStamina = characterStats[Stat.MaxStamina];
        }

        private void Start()
        {
            this.OnNewPlayerSpawned_cb = this.OnNewPlayerSpawned;
            this.ShakeStaminaBar_cb = this.ShakeStaminaBar;
        }

        private void Update()
        {
            // Unity's object truth test skips the refresh until both a bar and bound stats exist.
            if (IvanStaminaBar && characterStats)
            {
                if (IvanStaminaBar.fillAmount != characterStats.StaminaRatio ||
                    maxStamina != characterStats[Stat.MaxStamina])
                {
                    maxStamina = characterStats[Stat.MaxStamina];
                    IvanStaminaBar.fillAmount = characterStats.StaminaRatio;
                    StaminaCurrentValue.text = Mathf.Ceil(characterStats.CurrentStamina).ToString();
                    StaminaMaxValue.text = Mathf.Ceil(characterStats[Stat.MaxStamina]).ToString();
                }
            }

            // Event Bus
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.PlayerSpawned, "stamina_bar", this.OnNewPlayerSpawned_cb);
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.StaminaBarShake, "stamina_bar", this.ShakeStaminaBar_cb);
        }
        
        private void OnNewPlayerSpawned(YagaEventArgs eventArgs)
        {
            PlayerRefEventArgs args = eventArgs as PlayerRefEventArgs;
            
            CharacterStats characters = args.Player.GetComponent<CharacterStats>();
            // Rebinds only when the spawned player's stats differ from the bound ones, and the
            // rebind refreshes the bar and labels at once.
            if (characters != this.characterStats)
            {
                this.SetStats(characters);
            }
        }

        private void ShakeStaminaBar(YagaEventArgs eventArgs)
        {
            YagaEventsHelper.PostUISoundEvent(UISfx.LuckNotAvailable);            
     
            
            // The flag is set before the tween starts and cleared by ShakeDone on completion, so
            // overlapping requests only repeat the sound.
            if (isDuringStaminaFlashing) return;

            isDuringStaminaFlashing = true;

            // One-second shake with strength 10, 10 vibrations and randomness 90, no snapping,
            // fading out toward the end.
            var shakeTween = IvanStaminaBar.transform.DOShakePosition(1.0f,10.0f,10,90.0f,false,true)
                .OnComplete(ShakeDone);
        }

        private void ShakeDone()
        {
            isDuringStaminaFlashing = false;
        }

    }
}
