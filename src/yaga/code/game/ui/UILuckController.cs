/*
 * Sets a luck bar image's fill amount from the character stats handed to it, every frame once both
 * the image and the stats exist.
 */
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.enums;
using UnityEngine.SceneManagement;
using DG.Tweening;
using yaga.code.game.utils;

namespace yaga.code.game.ui
{
    public class UILuckController : MonoBehaviour
    {
        private Image luckBar;
        CharacterStats characterStats;

        // Start is called before the first frame update
        void Start()
        {
            luckBar = GetComponent<Image>();
        }

        public void SetCharacterStats(CharacterStats stats)
        {
            characterStats = stats;
        }

        // Update is called once per frame
        void Update()
        {
            if (luckBar && characterStats)
            {
                luckBar.fillAmount = characterStats.LuckRatio;
            }
        }

        /// <summary>
        /// Takes the CharacterStats from the player carried in PlayerRefEventArgs and switches to
        /// them only when they differ from the current ones.
        /// </summary>
        void OnNewPlayerSpawned(YagaEventArgs eventArgs)
        {
            PlayerRefEventArgs playerRefEvent = eventArgs as PlayerRefEventArgs;
            CharacterStats stats = playerRefEvent.Player.GetComponent<CharacterStats>();
            if (stats != characterStats)
                SetCharacterStats(stats);
        }

    }
}
