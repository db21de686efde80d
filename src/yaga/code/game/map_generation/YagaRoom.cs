/*
 * Controls a map room driven by its BoxCollider2D trigger. When the player enters or leaves, it
 * posts enter/exit events both globally and on its own entity, records the room's quest, can raise
 * encounter blockers on the first entry, and switches the player's magic and tools off or back on.
 * The camera methods zoom to a size derived from the room's diagonal and add a ProCamera2D target
 * on the encounter center with room-specific smoothness. They restore the cached size, remove the
 * target and ease smoothness back when an encounter's last enemy dies, the player dies or
 * UseDefaultCamera is called, and spawn the room reward on that last kill. Global events are
 * polled in Update under a key unique to this instance, and PlayerEnteredRoom gates each handler
 * so only the occupied room reacts. Context-menu tools snap exits to the room edges, set up reward
 * fields and fold out-of-grid border blocks into the layout grid as walls.
 */
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.behaviours.dialogue;
using yaga.code.game.buffs;
using yaga.code.game.combat;
using yaga.code.game.utils;
using UnityEngine;
using UnityEngine.Assertions;

namespace yaga.code.game.map_generation
{
    /// <summary>
    /// Start sets this collider to trigger mode and uses its offset to place a generated encounter
    /// center.
    /// </summary>
    [RequireComponent(typeof(BoxCollider2D))]
    public class YagaRoom : YagaBehaviour
    {
        public RoomLinkType LinkType;
        public YagaRoom LinkParent = null;
        public List<RoomObject> ListOfObjectsInRoom;
        /// <summary>
        /// Full room width and height. Exits are snapped to half of each axis, and the camera size
        /// comes from the diagonal.
        /// </summary>
        public Vector2 Size = Vector2.zero;
        public bool enableAdditionalBlockersOnEnter = false;
        /// <summary>
        /// Tuning for GetDynamicCamSize: a scale on half the diagonal, then a clamp to the min and
        /// max caps below.
        /// </summary>
        private float SmartCamSizeModifier = 0.5f;
        private float SmartCamMinCap = 6.5f;
        private float SmartCamMaxCap = 8.0f;

        [Header("Camera Variables")]
        public bool ChangeCameraOrthoSize;
        public float CameraOrthoSize = 5;
        public bool AddRoomToProCamera = true;
        public float ProCameraXSmoothness = 0.5f;
        public float ProCameraYSmoothness = 0.5f;
        /// <summary>
        /// When false, entering the room turns off the player's magic and tools, and leaving turns
        /// both back on.
        /// </summary>
        public bool CanIvanAttack = true;

        [Header("Reward Variables")]
        public GameObject RoomRewardVFX;
        public GameObject RoomReward;
        public Transform RewardLocation;

        private string UniqueName = string.Empty; // used for event listeners
        /// <summary>
        /// -1 means not cached yet. Once set, CacheDefaultCameraSize keeps this first value.
        /// </summary>
        private float cachedCameraSize = -1;
        private bool isFirstEnter = true;

        // these two will be used for both parent and sub-rooms
        private string ParentQuestId;
        /// <summary>
        /// Target for the combat camera. It is either an existing "room_center" child or one
        /// created in Start.
        /// </summary>
        private Transform encounterCenter;

        /// <summary>
        /// The target added most recently by AddProCameraTarget. It is overwritten on each add, so
        /// removal matches entries by transform, not by object.
        /// </summary>
        private CameraTarget cameraTarget;
        /// <summary>
        /// Set true on trigger enter and false on exit. Global-event handlers do nothing unless it
        /// is true, so other rooms ignore the same broadcast.
        /// </summary>
        private bool PlayerEnteredRoom;

        /// <summary>
        /// Camera follow smoothness read just before this room applied its own; RemoveCameraTarget
        /// eases back to these values.
        /// </summary>
        private float cachedFollowX;
        private float cachedFollowY;

        private const string SceneCenter = "room_center";

        // cached event callbacks
        private YagaBusSystem.FrameEventCallback OnGameplayStart_cb;
        private YagaBusSystem.FrameEventCallback LastEnemyKilled_cb;
        private YagaBusSystem.FrameEventCallback OnPlayerDied_cb;


        public void SetQuestId(string questId)
        {
            this.ParentQuestId = questId;
        }

        void Start()
        {
            // Instance IDs differ between live objects, so each room processes persistent events
            // under its own key. Until Start runs, the key is empty.
            this.UniqueName = this.GetInstanceID().ToString();
            encounterCenter = transform.Find(SceneCenter);

            var boxCollider = GetComponent<BoxCollider2D>();

            // dynamically create the center
            if (encounterCenter == null)
            {
                encounterCenter = new GameObject(SceneCenter).transform;
                encounterCenter.transform.SetParent(transform);
                // With no authored center, the new one sits at the collider's offset added to the
                // room position.
                encounterCenter.transform.position = (Vector3)boxCollider.offset + boxCollider.transform.position;
            }

            // As a trigger, the collider reports OnTriggerEnter2D/Exit2D and does not block
            // movement.
            boxCollider.isTrigger = true;

            // cached to avoid GC allocations on the Update()
            OnGameplayStart_cb = OnGameplayStart;
            LastEnemyKilled_cb = LastEnemyKilled;
            OnPlayerDied_cb = OnPlayerDied;
        }

        private RoomExitData ConvertExitToExitData(RoomExit exit)
        {
            // Offset of the exit from the room. On the exit's facing axis that coordinate becomes
            // half the room size, and the other axis is kept. Example: Size (20,12) with a North
            // exit at local (3,5) gives offset (3,6).
            Vector3 exitPos = exit.transform.position - this.transform.position;
            Direction exitDir = exit.Direction;

            switch (exitDir)
            {
                case Direction.North: exitPos.y = this.Size.y * 0.5f; break;
                case Direction.East: exitPos.x = this.Size.x * 0.5f; break;
                case Direction.South: exitPos.y = -this.Size.y * 0.5f; break;
                case Direction.West: exitPos.x = -this.Size.x * 0.5f; break;
            }

            var result = new RoomExitData()
            {
                Direction = exit.Direction,
                Type = exit.Type,
                Offset = exitPos
            };

            return result;
        }

        /// <summary>
        /// Uses the same edge math as ConvertExitToExitData but moves the exit object itself onto
        /// the room edge.
        /// </summary>
        void SnapExitToSize(RoomExit exit)
        {
            Vector3 exitPos = exit.transform.position - this.transform.position;
            Direction exitDir = exit.Direction;

            switch (exitDir)
            {
                case Direction.North: exitPos.y = this.Size.y * 0.5f; break;
                case Direction.East: exitPos.x = this.Size.x * 0.5f; break;
                case Direction.South: exitPos.y = -this.Size.y * 0.5f; break;
                case Direction.West: exitPos.x = -this.Size.x * 0.5f; break;
            }

            exit.transform.position = transform.position + exitPos;
        }

        void Update()
        {
            if (Globals.Instance != null)
            {
                // use unique keys for each room instance since some rooms mgiht stay as singletons in the level
                Globals.Instance.Events.ProcessPersistentEvents(Event.GAMEPLAY_START, UniqueName, OnGameplayStart_cb);
                Globals.Instance.Events.ProcessPersistentEvents(Event.ENCOUNTER_F_LAST_ENEMY_KILLED, UniqueName, LastEnemyKilled_cb);
                Globals.Instance.Events.ProcessPersistentEvents(Event.PLAYER_IS_DEAD, UniqueName, OnPlayerDied_cb);
            }
        }

        [ContextMenu("Process Exits")]
        public void ProcessExits()
        {
            // Passing true includes inactive exits.
            RoomExit[] exits = this.transform.GetComponentsInChildren<RoomExit>(true);

            foreach (var exit in exits)
            {
                SnapExitToSize(exit);
            }
        }

        public List<RoomExitData> GatherExits()
        {
            List<RoomExitData> exitsList = new();
            RoomExit[] exits = this.transform.GetComponentsInChildren<RoomExit>(true);

            foreach (var exit in exits)
            {
                exitsList.Add(ConvertExitToExitData(exit));
            }

            return exitsList;
        }

        #region Room Events

        /// <summary>
        /// Because of the -1 sentinel, only the first call records the camera size, so later calls
        /// from combat or sub-rooms cannot overwrite the pre-combat value.
        /// </summary>
        public void CacheDefaultCameraSize()
        {
            // so sub-rooms won't cache them
            if (cachedCameraSize != -1)
            {
                return;
            }

            cachedCameraSize = Globals.Instance.InGameCamera.orthographicSize;
        }

        public void UseCombatCamera()
        {
            if (ChangeCameraOrthoSize)
            {
                // The default size must be cached before zooming, or the restore in
                // UseDefaultCamera and LastEnemyKilled would bring back the combat size.
                CacheDefaultCameraSize();
                float newCamSize = GetDynamicCamSize();
                ChangeCameraZoom(newCamSize);
            }

            if (AddRoomToProCamera)
            {
                AddProCameraTarget(encounterCenter);
            }
        }
        /// <summary>
        /// Gets a camera size based on the room's area multiplied by the SMartCamSizeModifier and clamped between the Min and Max values.
        /// </summary>
        /// <returns></returns>
        private float GetDynamicCamSize()
        {
            float width = Size.x;
            float height = Size.y;

            // Half the diagonal times the modifier. Size (16,12) gives 20/2*0.5 = 5, clamped up to
            // 6.5. Size (28,0) gives 7, which is kept. Size (30,20) gives about 9.01, clamped down
            // to 8.
            float smartCamSize = Mathf.Sqrt(width * width + height * height) / 2f * SmartCamSizeModifier;
            float clampedValue = Mathf.Clamp(smartCamSize, SmartCamMinCap, SmartCamMaxCap);

            return clampedValue;
        }

        public void UseDefaultCamera()
        {
            if (ChangeCameraOrthoSize)
            {
                ChangeCameraZoom(cachedCameraSize);
            }

            // Returns at once if no target was ever added.
            RemoveCameraTarget(cameraTarget);

            if (AddRoomToProCamera)
            {
                // Once cleared, UseCombatCamera, OnPlayerDied and OnGameplayStart no longer touch
                // ProCamera targets for this room.
                AddRoomToProCamera = false;
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            // Only colliders tagged "Player" start room logic.
            if (other.tag != "Player")
            {
                return;
            }

            this.PlayerEnteredRoom = true;

            // record the level quest here
            if (!string.IsNullOrEmpty(ParentQuestId))
            {
                YagaGame.CurrentGame.HistoryTracker.RecordLevelQuest(ParentQuestId, string.Empty);
            }

            // The global event carries this room in YagaRoomArgs; the self event goes only to this
            // room's entity, after the global one.
            Globals.Instance.Events.PostPersistentEvent(Event.PLAYER_TRIGGER_ENTERED_ROOM, new YagaRoomArgs() { Room = this });
            entity.PostSelfEvent(Event.PLAYER_TRIGGER_ENTERED_ROOM); // you can subscribe to the entity if you only need this one only

            // Encounter blockers are raised only on the first entry and only for CombatEncounters
            // under this room.
            if (isFirstEnter)
            {
                isFirstEnter = false;

                // if there are encounters raise any additional blockers but only on the first entrance
                if (enableAdditionalBlockersOnEnter)
                {
                    CombatEncounter[] encounters = this.GetComponentsInChildren<CombatEncounter>();
                    foreach (var encounter in encounters)
                    {
                        encounter.ForceRaiseAdditionalBlockers();
                    }
                }
            }

            // if we cant attack in this level change Ivans script stat
            if (!CanIvanAttack)
            {
                RestrictIvansAttacks(other, false, false);
            }
        }

        /// <summary>
        /// Silently does nothing unless the collider's object has an Entity and that Entity's
        /// object has a PlayerController. The defaults allow both abilities.
        /// </summary>
        private void RestrictIvansAttacks(Collider2D other, bool canUseMagic = true, bool canUseTools = true)
        {
            var character = other.GetComponent<Entity>();
            if (character == null) { return; }

            var ivanPlayerController = character.GetComponent<PlayerController>();

            if (ivanPlayerController == null) { return; }

            ivanPlayerController.CanIvanUseMagic = canUseMagic;
            ivanPlayerController.CanIvanUseTools = canUseTools;
        }

        private void DisableAnyExtraCamTargets()
        {
            ProCamera2D proCamera = Globals.Instance.InGameCamera.GetComponent<ProCamera2D>();

            // if there are any camera targets that are not the ivan cam target remove them
            for (int i = proCamera.CameraTargets.Count - 1; i >= 0; i--)
            {
                if (!proCamera.CameraTargets[i].TargetTransform.name.Contains("_ivan"))
                {
                    proCamera.CameraTargets.Remove(proCamera.CameraTargets[i]);
                }
            }
        }

        void OnTriggerExit2D(Collider2D other)
        {
            if (other.tag != "Player")
            {
                return;
            }

            this.PlayerEnteredRoom = false;

            // Leaving any room clears every non-"_ivan" camera target.
            DisableAnyExtraCamTargets();

            if(!CanIvanAttack)
            {
                RestrictIvansAttacks(other, true, true);
            }

            Globals.Instance.Events.PostPersistentEvent(Event.PLAYER_TRIGGER_EXITED_ROOM, new YagaRoomArgs() { Room = this });
            entity.PostSelfEvent(Event.PLAYER_TRIGGER_EXITED_ROOM); // you can subscribe to the entity if you only need this one only
        }

        private void AddProCameraTarget(Transform targetObject)
        {
            ProCamera2D proCamera = Globals.Instance.InGameCamera.GetComponent<ProCamera2D>();
            cameraTarget = new CameraTarget();
            cameraTarget.TargetTransform = targetObject;
            cameraTarget.TargetInfluence = 1;

            if (!proCamera.CameraTargets.Contains(cameraTarget))
            {
                proCamera.CameraTargets.Add(cameraTarget);
            }

            // will overwrite the cache each time but it's a small price to pay for not having dedicated sub-rooms scripts
            cachedFollowX = proCamera.HorizontalFollowSmoothness;
            cachedFollowY = proCamera.VerticalFollowSmoothness;

            // apply immediately and don't lerp from what the cached smoothness value is
            SetNewSmoothValues(proCamera, ProCameraXSmoothness, ProCameraYSmoothness);
        }

        private void SetNewSmoothValues(ProCamera2D proCamera, float xValue, float yValue)
        {
            proCamera.HorizontalFollowSmoothness = xValue;
            proCamera.VerticalFollowSmoothness = yValue;
        }

        // this exist in the GameCamera as well but we have to have for each object so it doesn't trample on the same values
        private IEnumerator ChangeProCameraSmoothness(ProCamera2D proCamera, float targetX, float targetY)
        {
            yield return null;

            float transitionDuration = 1f;
            float elapsedTime = 0f;

            float currentValueX = proCamera.HorizontalFollowSmoothness;
            float currentValueY = proCamera.VerticalFollowSmoothness;

            while (elapsedTime < transitionDuration)
            {
                // Calculate the progress as a value between 0 and 1
                float progress = elapsedTime / transitionDuration;

                // Use Mathf.Lerp to interpolate between the current and target values
                float newValueX = Mathf.Lerp(currentValueX, targetX, progress);
                float newValueY = Mathf.Lerp(currentValueY, targetY, progress);

                SetNewSmoothValues(proCamera, newValueX, newValueY);

                elapsedTime += YagaTime.GetElapsedUITime();

                yield return null;
            }

            // Ensure the final value is set after the transition is complete
            SetNewSmoothValues(proCamera, targetX, targetY);
        }

        /// <summary>
        /// Removes a specific Cam target and ease those values back to their cached value.
        /// </summary>
        /// <param name="camTarget">Needs the intiliating CameraTarget for removal</param>
        private void RemoveCameraTarget(CameraTarget camTarget)
        {
            if (camTarget == null)
            {
                return;
            }

            ProCamera2D proCamera = Globals.Instance.InGameCamera.GetComponent<ProCamera2D>();

            // remove all the target objects in the list we find
            for (int i = proCamera.CameraTargets.Count - 1; i >= 0; i--)
            {
                // Matches on TargetTransform, so every entry pointing at the same transform is
                // removed, whoever added it.
                if (camTarget.TargetTransform == proCamera.CameraTargets[i].TargetTransform)
                {
                    proCamera.CameraTargets.RemoveAt(i);
                }
            }

            // after we have removed the target from the active list check any DialogueTargets we cached and remove those too
            PlayerMoveAndLock comp = this.GetComponentInChildren<PlayerMoveAndLock>();
            if (comp != null)
            {
                for (int i = comp.cachedCameraTargets.Count - 1; i >= 0; i--)
                {
                    if (camTarget.TargetTransform == comp.cachedCameraTargets[i].TargetTransform)
                    {
                        comp.cachedCameraTargets.RemoveAt(i);
                    }
                }
            }

            // transition the cam smoothing back to the values before we took over
            this.StartCoroutine(ChangeProCameraSmoothness(proCamera, cachedFollowX, cachedFollowY));
        }

        private void ChangeCameraZoom(float newSize)
        {
            Camera cam = Globals.Instance.InGameCamera;
            ProCamera2D proCamera = cam.GetComponent<ProCamera2D>();

            // Sets the new screen size through ProCamera2D with a duration argument of 1 and
            // ease-in-out easing.
            proCamera.UpdateScreenSize(newSize, 1, EaseType.EaseInOut);
        }

        /// <summary>
        /// Should Only Be Raised From a Encounter Event
        /// </summary>
        /// <param name="eventArgs"></param>
        public void LastEnemyKilled(YagaEventArgs eventArgs)
        {
            // The encounter event is global; only the room the player is in reacts.
            if (!PlayerEnteredRoom)
            {
                return;
            }

            if (ChangeCameraOrthoSize)
            {
                ChangeCameraZoom(cachedCameraSize);
            }

            RemoveCameraTarget(cameraTarget);

            // Makes the zoom one-shot: later UseCombatCamera or UseDefaultCamera calls leave the
            // ortho size alone.
            this.ChangeCameraOrthoSize = false;

            this.StartCoroutine(SpawnReward());
        }

        public void OnPlayerDied(YagaEventArgs eventArgs)
        {
            // Clears only this room's target, and only if the player was inside and the room still
            // adds ProCamera targets.
            if (PlayerEnteredRoom && AddRoomToProCamera)
            {
                RemoveCameraTarget(cameraTarget);
            }
        }

        public void OnGameplayStart(YagaEventArgs eventArgs)
        {
            // when gameplay starts we want to get our encounter centers if we are the current room
            if (PlayerEnteredRoom && AddRoomToProCamera)
            {
                // Adds the encounter center again when gameplay starts while the player is already
                // inside.
                AddProCameraTarget(encounterCenter);
            }
        }
        #endregion

        /// <summary>
        /// Spawns the reward at RewardLocation, or at the room itself if that is unset. VFX is
        /// spawned only when a reward exists.
        /// </summary>
        private IEnumerator SpawnReward()
        {
            //reward
            if (RoomReward)
            {

                Transform rewardTrans = RewardLocation != null ? RewardLocation : transform;
                RoomReward.Spawn(rewardTrans, Vector3.zero);

                //vfx
                if (RoomRewardVFX)
                {
                    RoomRewardVFX.Spawn(rewardTrans, Vector3.zero);
                    yield return new WaitForSeconds(0.4f);
                }
            }


        }

        /// <summary>
        /// Finds the nearest YagaRoom on the source or its parents, then returns the first T
        /// anywhere under that room, inactive objects included. Null if there is no room or no T.
        /// </summary>
        public static T GetComponentInSameRoom<T>(Transform source) where T : MonoBehaviour
        {
            var parentRoom = source.GetComponentInParent<YagaRoom>();
            if (parentRoom == null)
            {
                return null;
            }

            // it's ok to return nulls obviously
            T result = parentRoom.transform.GetComponentInChildren<T>(true);

            return result;
        }

        public static YagaRoom GetParentRoom(Transform source)
        {
            var parentRoom = source.GetComponentInParent<YagaRoom>();

            return parentRoom;
        }

        /// <summary>
        /// True when the block is within 6 units of any exit in 2D distance, which ignores z.
        /// </summary>
        bool IsNearExits(Transform block, RoomExit[] exits)
        {
            foreach (var exit in exits)
            {
                if (Vector2.Distance(block.position, exit.transform.position) < 6.0f)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Editor helper. It needs a scene object named "room_reward_utility" with
        /// CombatRoomRewardUtility. It copies that object's reward and VFX and adds a
        /// "reward_location" child under this room.
        /// </summary>
        [ContextMenu("Setup Rewards")]
        void CollectRewards()
        {
            GameObject rewardObj = GameObject.Find("room_reward_utility");
            var reward = rewardObj.GetComponent<CombatRoomRewardUtility>();
            RoomRewardVFX = reward.RoomRewardVFX;
            RoomReward = reward.RoomReward;
            var newRewardLocation = Instantiate(new GameObject(), transform);
            newRewardLocation.name = "reward_location";
            RewardLocation = newRewardLocation.transform;
        }

        [ContextMenu("Cleanup Borders")]
        public void CleanupBorders()
        {
            RoomLayout layout = GetComponent<RoomLayout>();

            MapGridData LayoutGrid = layout.LayoutGrid;
            // Grid bounds are centered on the origin, so block local positions are measured from
            // the room center.
            Bounds fixedBounds = new Bounds(Vector3.zero, (Vector3)layout.Size);

            Transform borderContainer = transform.FindDeepChild("boxes");
            List<GameObject> blockToRemove = new();

            // Blocks are only collected here and destroyed after the loop, so child indices stay
            // valid while iterating.
            for (int i = 0; i < borderContainer.childCount; i++)
            {
                Transform block = borderContainer.GetChild(i);
                Vector2 localPos = block.transform.localPosition;
                BoxCollider2D col = block.GetComponent<BoxCollider2D>();
                // not all bounds in the wall configuration have one collider (some only have a sprite renderer)
                if (col == null)
                {
                    continue;
                }
            
                var colSize = col.size.x;
                // Moves the block position back by half the collider width on both axes before
                // converting to grid cells.
                Vector2 Center = localPos - Vector2.one * colSize * 0.5f;

                MapGridHelpers.WorldToGridComputed(fixedBounds, Center, out int x, out int y);

                // Quick cleanup
                if(x < 0 || y < 0 || x + colSize >= LayoutGrid.SizeX || y + colSize >= LayoutGrid.SizeY)
                {
                    for (int x1 = 0; x1 < colSize; x1++)
                    {
                        for (int y1 = 0; y1 < colSize; y1++)
                        {
                            int yy = x + x1;
                            int xx = y + y1;

                            // Only in-range cells of the footprint are set to Wall; cells outside
                            // the grid are skipped.
                            if (yy >= LayoutGrid.SizeX || xx >= LayoutGrid.SizeY || yy < 0 || xx < 0)
                            {
                                continue;
                            }

                            LayoutGrid[yy, xx] = MapCellType.Wall;
                        }
                    }

                    blockToRemove.Add(block.gameObject);
                }
            }

            // Use DestroyImmediate so it's committed when we save
            foreach (var block1 in blockToRemove)
            {
                DestroyImmediate(block1, true);
            }

        }
    }
}
