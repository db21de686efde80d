/*
 * Combat arena scene manager that, on each update, handles persistent player-death events by
 * showing the press-to-restart canvas.
 */
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.scriptable_objects.sudice;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.ui
{
    public class CombatArenaManager : YagaSceneManager
    {
        public GameObject PressToRestartCanvas;
        
        private bool ivanIsDead;

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Runs every frame, so the canvas appears in the frame the death event is processed.
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.PlayerDied, "sudice_overlay", OnPlayerDied);
        }

        private void OnPlayerDied(YagaEventArgs eventArgs)
        {
            ivanIsDead = true;
            PressToRestartCanvas.SetActive(true);
        }
    }
}
