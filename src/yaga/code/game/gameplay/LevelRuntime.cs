/*
 * Creates the player character once level generation completes and moves entities between rooms.
 * OnLevelLoaded spawns the prefab, registers it with the GameState on the same object and restores
 * saved data if the event asks for it. It then places the character at the start spawn point and
 * enables AI owners. On ChangingRoomsEvent, a coroutine hides the scene with the camera
 * transition, teleports the entity and shows the scene again. Placement always retargets
 * ProCamera2D on the character and announces PlayerPlacedAtSpawnpoint. Spawn points are looked up
 * by tag and name, with fallbacks.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.components;
using yaga.code.game.utils;
using Globals = yaga.code.game.utils.Globals;

namespace yaga.code.game.gameplay
{

    internal class LevelRuntime : YagaSystem
    {
        [Header("Drag ivan here")]
        public GameObject IvanPrefab;

        [Strings.YagaProperty(typeof(Strings.SpawnPoints))]
        public string SpawnPointName;
        
        /// <summary>
        /// This is the number of end-of-frame waits between teleporting the entity and starting the
        /// camera transition back into the scene.
        /// </summary>
        const int DelayedFrames = 3;
        
        /// <summary>
        /// This is fetched in OnStart from the same GameObject, and OnLevelLoaded needs it to
        /// register the new player.
        /// </summary>
        GameState gameState;
        YagaBusSystem.FrameEventCallback LevelLoaded_cb;
        YagaBusSystem.FrameEventCallback ChangingRoomsHandler_cb;
        string UniqueName = "level_runtime_data";

        protected override void OnStart()
        {
            LevelLoaded_cb = LevelLoaded;
            ChangingRoomsHandler_cb = ChangingRoomsHandler;
            base.OnStart();
            gameState = GetComponent<GameState>();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            YagaBusSystem events = Globals.Instance.Events;
            // StaticSceneActivator is one poster of this event; each event spawns a new character.
            events.ProcessPersistentEvents(SystemEvents.LevelGenerationCompleted, UniqueName, LevelLoaded_cb);
            events.ProcessPersistentEvents(SystemEvents.ChangingRoomsEvent, UniqueName, ChangingRoomsHandler_cb);
        }

        void LevelLoaded(YagaEventArgs eventArgs)
        {
            OnLevelLoaded(eventArgs);
        }
        
        /// <summary>
        /// The spawn point is resolved right away, but the entity only moves inside the coroutine.
        /// </summary>
        void ChangingRoomsHandler(YagaEventArgs eventArgs)
        {
            var movementEventArgs = eventArgs as TransitionToAnotherRoomEventArgs;
            SpawnPoint spawnPoint = GetSpawnPoint(movementEventArgs.SpawnPointName);
            StartCoroutine(MoveEntityToSpawnPoint(movementEventArgs.Entity, spawnPoint));
        }
        
        /// <summary>
        /// Steps: wait for the camera to transition out, teleport, wait 3 end-of-frames, then
        /// transition in, so the jump happens while the scene is hidden.
        /// </summary>
        IEnumerator MoveEntityToSpawnPoint(Entity entity, SpawnPoint spawnPoint)
        {
            var camera = Globals.Instance.InGameCamera;
            var camTrans = camera.GetComponent<YagaCameraTransition>();
            yield return camTrans.TransitionOutOfScene();
            PlaceEntityAtSpawnPoint(entity, spawnPoint);
            for (int i = 0; i < DelayedFrames; i++)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return camTrans.TransitionIntoScene();
        }
        
        public static void PlaceEntityAtSpawnPoint(Entity entity, string spawnPointId)
        {
            SpawnPoint spawnPoint = GetSpawnPoint(spawnPointId);
            PlaceEntityAtSpawnPoint(entity, spawnPoint);
        }
        
        public static void PlaceEntityAtSpawnPoint(Entity entity, SpawnPoint spawnPoint)
        {
            // Entities without MovementData are only repositioned.
            entity.transform.position = spawnPoint.transform.position;
            var movementData = entity.GetComponent<MovementData>();
            if (movementData)
            {
                movementData.StopMovement();
            }

            // The targets are replaced before centering, so CenterOnTargets centers on this entity
            // alone.
            AddIvanToProCamera(entity.gameObject);
            MoveCameraToIvan(entity.gameObject);
            
            // A spawn point with its own Entity is told first, then a global persistent event
            // carries the same entity.
            var spawnpointEntity = spawnPoint.GetComponent<Entity>();
            if (spawnpointEntity)
            {
                spawnpointEntity.PostSelfEvent(EntityEvents.PlayerPlacedAtSpawnpoint,
                    new EntityRefEventArgs()
                    {
                        entity = entity
                    });
            }
            Globals.Instance.Events.PostPersistentEvent(EntityEvents.PlayerPlacedAtSpawnpoint, new EntityRefEventArgs()
            {
                entity = entity
            });
        }

        static void MoveCameraToIvan(GameObject ivan)
        {
            Camera camera = Globals.Instance.InGameCamera;
            var procamera = camera.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
            procamera.CenterOnTargets();
        }
        
        static void AddIvanToProCamera(GameObject ivan)
        {
            Camera camera = Globals.Instance.InGameCamera;
            var procamera = camera.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
            // This clears every existing target so the placed entity becomes the only one.
            procamera.RemoveAllCameraTargets(0);
            procamera.AddCameraTarget(ivan.transform);
        }
        

        /// <summary>
        /// Lookup order: an exact name match among objects tagged SpawnPoint, else a point named
        /// "LevelStart", else the first tagged object's SpawnPoint, else a newly created point.
        /// Example: asking for "Boss" with tagged points "A" and "LevelStart" logs a warning and
        /// returns "LevelStart".
        /// </summary>
        static SpawnPoint GetSpawnPoint(string id)
        {
            var spawnPoints =  GameObject.FindGameObjectsWithTag("SpawnPoint");
            const string LevelStartSpawnPoint = "LevelStart";
            if (spawnPoints.Length == 0)
            {
                YagaDebug.LogWarning("No SpawnPoints present");
            }
            // This default may be null when the first tagged object lacks a SpawnPoint component.
            var levelStartSpawnPoint = spawnPoints.Length > 0 ? spawnPoints[0].GetComponent<SpawnPoint>() : null;
            foreach (var spawnPointGo in spawnPoints)
            {
                var spawnPoint = spawnPointGo.GetComponent<SpawnPoint>();
                if (spawnPoint == null)
                {
                    continue;
                }

                if (spawnPoint.Name == id)
                {
                    return spawnPoint;
                }

                // The loop keeps scanning after finding "LevelStart", so among several points with
                // that name the last one seen wins unless the exact id matches first.
                if(spawnPoint.Name == LevelStartSpawnPoint)
                {
                    levelStartSpawnPoint = spawnPoint;
                }
            }

            YagaDebug.LogWarning($"Spawn point {id} not found! You must add it to a room. Trying Fallback");
            if ( levelStartSpawnPoint != null)
            {
                return levelStartSpawnPoint;
            }
            
            YagaDebug.LogError("Desired SpawnPoint not found! Creating new one!");
            // The new object sits at the world origin and is not tagged SpawnPoint, so later
            // lookups do not find it and create another; its Entity makes placement post the self
            // event.
            var go = new GameObject("fallback_spawn_point");
            go.AddComponent<Entity>();
            var spawnPointComponent = go.AddComponent<SpawnPoint>();
            spawnPointComponent.Name = "LevelStart";
            spawnPointComponent.ShowMinimap = false;
            return spawnPointComponent;
        }
        /// <summary>
        /// The order matters: AddPlayer assigns the index and posts NewPlayerSpawned, saved data is
        /// applied before placement, and behaviour trees start only once the character is in place.
        /// </summary>
        void OnLevelLoaded(YagaEventArgs eventArgs = null)
        {
            var ivan = CreateIvan();
            var entityIvan = ivan.GetComponent<Entity>();
            gameState.AddPlayer(ivan.GetComponent<PlayerReference>());
            RestorePlayerData(ivan, eventArgs);
            PlaceEntityAtSpawnPoint(entityIvan, GetStartSpawnPoint());
            EnableAllBehaviourTrees();
        }

        /// <summary>
        /// Data is restored only when the args are non-null, the object has an Entity, and the args
        /// are LevelGenerationCompletedEventArgs with RecreatePlayerData set.
        /// </summary>
        void RestorePlayerData(GameObject playerGO, YagaEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                return;
            }

            Entity entity = playerGO.GetComponent<Entity>();
            if (entity == null)
            {
                return;
            }

            var levelGenEvent = eventArgs as LevelGenerationCompletedEventArgs;
            if (levelGenEvent.RecreatePlayerData)
            {
                YagaGame.CurrentGame.Player.RestorePlayerData(entity);
            }
        }

        SpawnPoint GetStartSpawnPoint()
        {
            // A null or empty entry point falls back to "LevelStart".
            string entryPointId = YagaGame.CurrentGame.MapTransition.CurrentSpawnPoint;
            if (string.IsNullOrEmpty(entryPointId))
            {
                entryPointId = "LevelStart";
            }
            return GetSpawnPoint(entryPointId);
        }

        GameObject CreateIvan()
        {
            // The children "cursor" and "cursor_trail" must exist. They are reparented to this
            // object, so they stop following the character's transform.
            var ivan = IvanPrefab.Spawn(transform);
            
            var cursor = ivan.transform.Find("cursor");
            cursor.transform.SetParent(transform);
            var cursorTrail = ivan.transform.Find("cursor_trail");
            cursorTrail.transform.SetParent(transform);
            return ivan;
        }


        void EnableAllBehaviourTrees()
        {
            // Both BehaviourTreeOwner and FSMOwner are enabled on each tagged entity when present.
            var entities = Globals.Instance.EntityStore.GetEntitiesWithTag("behaviour_tree_owner");
            foreach (var entity in entities)
            {

                var tree = entity.GetComponent<NodeCanvas.BehaviourTrees.BehaviourTreeOwner>();
                if (tree != null)
                {
                    tree.enabled = true;
                }
                var fsm = entity.GetComponent<NodeCanvas.StateMachines.FSMOwner>();
                if (fsm != null)
                {
                    fsm.enabled = true;
                }
            }
        }
    }
}
