/*
 * Scene manager for the world scene. On start it sets the in-game camera's orthographic size. Each
 * update it passes pending persistent NewPlayerSpawned events, under the "world_scene" string, to
 * a handler that does nothing. On destroy it stops the ambient soundtrack.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.utils;

namespace yaga.code.game
{
    public class WorldSceneManager : YagaSceneManager
    {
        //*******************   INIT STUFF   **********************************//
        protected override void OnStart()
        {
            base.OnStart();
            Globals.Instance.InGameCamera.orthographicSize = 7.5f;
        }

        //*******************   EVENT HANDLING   ******************************//
        protected override void OnUpdate()
        {
            base.OnUpdate();
            Globals.Instance.Events.ProcessPersistentEvents(ExternalEvents.NewPlayerSpawned, "world_scene", OnNewPlayerSpawned);
        }

        private void OnNewPlayerSpawned(YagaEventArgs eventArgs)
        {
            
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Skips stopping the ambient track when Globals.Instance is not available during
            // teardown.
            if ( Globals.Instance )
            {
                Globals.Instance.Soundtrack.StopAmbient();
            }
        }
    }
}
