/*
 * Starts a scene that has no generated level. It waits until Globals.Content exists, asks for
 * content to load once, and after loading posts a single LevelGenerationCompleted event with no
 * rooms, fixed 500 by 500 bounds, and RecreateIvanFromSave as RecreatePlayerData. With ShowIvanUI
 * set, each NewPlayerSpawned event is answered with a ShowUIRequest for that player's controller.
 */
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.user_data;
using yaga.code.game.utils;
using yaga.code.engine.utilities;
using yaga.code.game.behaviours;
using yaga.code.game.map_generation;
using Globals = yaga.code.game.utils.Globals;
using Strings = yaga.code.game.Strings;

namespace yaga.code.game.gameplay
{
    public class StaticSceneActivator : YagaSystem
    {
        public bool ShowIvanUI;
        public bool RecreateIvanFromSave = true;
        /// <summary>
        /// Both flags are reset in OnStart; once wasLevelGenMessageSent is true, the level event is
        /// not posted again.
        /// </summary>
        bool wasLevelGenMessageSent;
        bool wasContentLoadRequested;
        
        protected override void OnStart()
        {
            wasLevelGenMessageSent = false;
            wasContentLoadRequested = false;
        }

        protected override void OnUpdate()
        {
            if (!wasLevelGenMessageSent)
            {
                if (Globals.Content == null)
                {
                    // Returning here also skips the UI event processing below until Content
                    // exists.
                    return;
                }
                
                if (!Globals.Content.IsContentLoaded())
                {
                    // LoadContent is requested once; later frames only poll IsContentLoaded.
                    if (!wasContentLoadRequested)
                    {
                        Globals.Instance.LoadContent();
                        wasContentLoadRequested = true;
                    }
                }
                else
                {
                    Globals.Instance.Events.PostPersistentEvent(SystemEvents.LevelGenerationCompleted, new LevelGenerationCompletedEventArgs()
                    {
                        SpawnedRooms = new System.Collections.Generic.List<SpawnedRoom>(),
                        LevelBounds = new UnityEngine.Bounds(UnityEngine.Vector3.zero, new UnityEngine.Vector3(500, 500, 0)),
                        RecreatePlayerData = RecreateIvanFromSave
                    });
                    wasLevelGenMessageSent = true;
                }
            }

            if (ShowIvanUI)
            {
                // Uses "world_scene" as the consumer name for NewPlayerSpawned.
                Globals.Instance.Events.ProcessPersistentEvents(EntityEvents.NewPlayerSpawned, "world_scene", OnNewPlayerSpawned);
            }
        }

        void OnNewPlayerSpawned(YagaEventArgs eventArgs)
        {
            var spawnArgs = eventArgs as PlayerRefEventArgs;
            var playerController = spawnArgs.Player.GetComponent<PlayerController>();
            Globals.Instance.Events.PostPersistentEvent(SystemEvents.ShowUIRequest, new UIRequestedEventArgs()
            {
                PlayerController = playerController
            });
        }
        
    }
}
