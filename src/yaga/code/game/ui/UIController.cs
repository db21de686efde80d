/*
 * Feeds the health bar from the WillpowerRatio of a player's CharacterStats. Until those stats are
 * found, each frame looks the player up by PlayerIndex in the current game state. Start points the
 * canvas at the main camera.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.gameplay;
using yaga.code.game.user_data.states;
using yaga.code.game.utils;
using static yaga.code.engine.systems.YagaBusSystem;

namespace yaga.code.game.ui
{
    public class UIController : MonoBehaviour
    {
        public int PlayerIndex;
        public Image IvanHealthBar;
        public Image Avatar;
        GameState gameState;
        CharacterStats ivanStats;

        // Start is called before the first frame update
        void Start()
        {
            var canvas = GetComponent<Canvas>();
            canvas.worldCamera = Camera.main;
        }

        // Update is called once per frame
        void Update()
        {
            // The Unity bool check is also false for destroyed stats, so the lookup below runs
            // again and picks up a replacement player.
            if (ivanStats)
            {
                IvanHealthBar.fillAmount = ivanStats.WillpowerRatio;
            }
            else
            {
                gameState = Globals.Instance.CurentGameState;
                if (gameState)
                {
                    PlayerReference player = gameState.GetPlayer(PlayerIndex);
                    // A player without CharacterStats leaves ivanStats null, so the lookup is
                    // repeated on the next frame.
                    if(player != null)
                        ivanStats = player.GetComponent<CharacterStats>();
                }
            }
        }
    }
}
