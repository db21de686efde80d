/*
 * Turns one Rewired player's input into gameplay state each update. Stick axes become a
 * MovementData direction, button states are copied into InputData, keyboard play turns the
 * character toward an on-screen cursor, and pressed combat buttons become an
 * OnIvanCombatMoveChanging self-event. It also opens the pause, character and minimap screens,
 * swaps which Rewired map categories are enabled, and shows or hides the spawned cursor.
 * GetReferences spawns the cursor objects and must run before anything touches them;
 * SetPlayerIndex binds PlayerInput, which every input read depends on. After each map swap,
 * counters suppress all update work for two frames and menu checks for twenty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using YagaScreenManagement;
using yaga.code.engine;
using yaga.code.game.components;
using yaga.code.game.scriptableobjects.datatypes;
using yaga.code.game.utils;
using yaga.code.game.combat;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.enums;
using yaga.code.game.user_data;

namespace yaga.code.game.behaviours
{
    [RequireComponent(typeof(MovementData))]
    [RequireComponent(typeof(InputData))]
    [RequireComponent(typeof(IvanCombatMoves))]
    public class PlayerController : YagaBehaviour
    {
        private MovementData movementData;
        private IvanCombatMoves combatMoves;
        private InputData inputData;

        public GameObject CursorPrefab;
        public GameObject CursorTrailPrefab;
        public Player PlayerInput;

        /// <summary>
        /// Stick magnitudes at or below this are treated as no input; above it, the magnitude is
        /// rescaled so the edge of the dead zone maps to zero.
        /// </summary>
        public float DeadZone = 0.4f;
        /// <summary>
        /// Base of the decay that decides how long the last stick direction keeps driving movement
        /// after the stick is released; each 1/60 s of elapsed time is one power.
        /// </summary>
        public float InputDirGravity = 0.75f;

        /// <summary>
        /// Frames still to skip in OnUpdate after a map change; -1 and 0 both mean no delay.
        /// </summary>
        private int delayedFramesActions;
        /// <summary>
        /// Frames still to skip in CheckOpenUIInput after a map change, longer than the action
        /// delay so a leftover event on the button that caused the swap isn't read as a menu press.
        /// </summary>
        private int delayedFramesPause;
        private int playerIndex;
        /// <summary>
        /// Last live stick direction as a unit vector, and the seconds since it was last refreshed;
        /// CheckMovementInput replays it briefly after the stick returns to the dead zone.
        /// </summary>
        private Vector2 inputDirCached;
        private float inputDirCacheTimeElapsedS;
        private CursorBehaviour cursor;
        private CursorTrail cursorTrail;
        /// <summary>
        /// True while a UI, dialogue or cutscene map is active; together with isInFocusedPushMode
        /// it stops OnUpdate from showing the cursor again.
        /// </summary>
        private bool isInUIMode;
        private bool isInFocusedPushMode;
        public bool CanIvanUseMagic;
        public bool CanIvanUseTools;
        public bool IsNearPrompt;

        public string ActiveMap;

        /// <summary>
        /// Read and cleared once per undelayed CheckOpenUIInput; when set, it opens the pause menu
        /// and suppresses the character screen and minimap that frame.
        /// </summary>
        private bool requestSystemPause;

        public int PlayerIndex
        {
            get { return playerIndex; }
        }

        /// <summary>
        /// Resets the permission flags and frame delays, caches the required components, spawns the
        /// cursor and its trail as children of this object, links the trail to the cursor, hides
        /// the cursor and leaves this component disabled.
        /// </summary>
        public override void GetReferences()
        {
            delayedFramesActions = -1;
            delayedFramesPause = -1;
            CanIvanUseMagic = true;
            CanIvanUseTools = true;
            IsNearPrompt = false;

            movementData = GetComponent<MovementData>();
            combatMoves = GetComponent<IvanCombatMoves>();
            inputData = GetComponent<InputData>();

            inputData.LastButtonPressedId = 0;

            cursor = CursorPrefab.Spawn().GetComponent<CursorBehaviour>();
            cursor.name = "cursor";
            cursor.transform.SetParent(transform);
            cursor.SetPlayerController(this);
            
            cursorTrail = CursorTrailPrefab.Spawn().GetComponent<CursorTrail>();
            cursorTrail.name = "cursor_trail";
            cursorTrail.transform.SetParent(transform);
            cursorTrail.SetPlayerController(this);
            // The trail needs the cursor instance, so the cursor has to be spawned first.
            cursorTrail.SetCursor(cursor);

            DisableIvanCursor();

            enabled = false;
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);

            switch (eventId)
            {
                case (uint) YagaEventId.HammerChanged:
                    HammerChangedHandler(eventArgs);
                    break;
                case (uint) YagaEventId.HammerReleased:
                    HammerReleasedHandler(eventArgs);
                    break;
                case (uint) YagaEventId.HammerReturned:
                    HammerReturnedHandler(eventArgs);
                    break;
                    
            }
        }

        private void HammerChangedHandler(YagaEventArgs eventArgs)
        {
           var args = eventArgs as WeaponChangedEventArgs;
          
        }

        private void HammerReleasedHandler(YagaEventArgs eventArgs)
        {
            YagaGame.CurrentGame.Player.Inventory.HammerRemoveFromHand();
        }
        
        private void HammerReturnedHandler(YagaEventArgs eventArgs)
        {
            YagaGame.CurrentGame.Player.Inventory.HammerReturnToHand();
        }

        public void SetPlayerIndex(int index)
        {
            playerIndex = index;
            // Rewired player names are built from the index, so index 0 looks up Player0; the
            // controller-connected handler then assigns each newly connected controller to this
            // player.
            PlayerInput = ReInput.players.GetPlayer(string.Format("Player{0}", playerIndex));
            ReInput.ControllerConnectedEvent += OnNewController;

            // Starts on the gameplay map, which also enables the pause and movement maps and arms
            // both frame delays.
            PushRewiredMap("Ivan Map");
        }

        void OnNewController(ControllerStatusChangedEventArgs args)
        {
            PlayerInput.controllers.AddController(args.controllerType, args.controllerId, false);
        }

        /// <summary>
        /// Order matters here. The action delay returns before anything else. A controller
        /// disconnect blocks input and sends the game to the main menu once no screen is open.
        /// Input is read only while alive. The hidden-UI check runs last so it overrides the cursor
        /// shown by TryEnableIvanCursor.
        /// </summary>
        public override void OnUpdate()
        {
            if (delayedFramesActions > 0)
            {
                delayedFramesActions--;
                return;
            }
            
            if (UIControllerDisconnect.disconnectInProgress)
            {
                if (ScreenManagementGlobals.ScreenStack.Count == 0)
                {
                    YagaGame.Director.DoMenuFromGameplay(this, "main_menu");
                }

                return;
            }
            
            if (!entity.IsDead)
            {
                CheckOpenUIInput();
                CheckGameplayInput();
            }

            if (!isInUIMode && !isInFocusedPushMode)
            {
                TryEnableIvanCursor();
                DisableMouseCursor();
            }

            if (YagaGame.MetaData.Settings.IsUIHidden)
            {
                Cursor.visible=false;
                cursor.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Movement runs first so UserInputDetected is current, and button states are saved before
        /// TryUpdateFacingFromCursor reads them; facing is therefore set before CheckCombatInput
        /// posts the move request.
        /// </summary>
        public void CheckGameplayInput()
        {
            CheckMovementInput();
            SaveCombatInput();
            TryUpdateFacingFromCursor();
            CheckCombatInput();
        }

        /// <summary>
        /// Hides both cursors and drops any pending pause request.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            DisableMouseCursor();
            DisableIvanCursor();

            requestSystemPause = false;
        }

        public override void Initialize()
        {
            base.Initialize();

            DisableMouseCursor();
            TryEnableIvanCursor();
        }
        #region UI
        /// <summary>
        /// Only applies with the keyboard controller, where aiming follows the cursor. Starting a
        /// melee or ranged move, or holding the item button, while standing still turns toward the
        /// cursor unless the wake-up move is playing. While the ranged, shield or grappling-hook
        /// move is active and a combat button is held or released, facing keeps tracking the cursor
        /// even when moving.
        /// </summary>
        private void TryUpdateFacingFromCursor()
        {
            SupportedController controller = YagaInput.GetCurrentYagaController(this);
            if (controller != SupportedController.Keyboard)
            {
                return;
            }

            bool userDirectionalInputDetected = inputData.UserInputDetected;

            bool isTryingToUseMelee = (inputData.MeleeIsPressed || inputData.MeleeIsUp ||
                                       inputData.RangedIsPressed || inputData.RangedIsUp);
            bool isTryingToUseSecondary =
                (inputData.SecondaryIsPressed || inputData.SecondaryIsUp);
            bool isTryingToUseItem = inputData.ItemIsPressed;

            bool isTryingToStartAnyCombatMove = (inputData.MeleeIsDown || inputData.RangedIsDown);
            bool isTryingToStartSecondaryCombatMove = inputData.SecondaryIsDown;


            // when attacking with melee/ranged from still, always set facing to cursor direction
            bool isMovingWithRanged = combatMoves.CurrentCombatMoveName == "IvanRanged";
            bool isMovingWithSecondaryShield = combatMoves.CurrentCombatMoveName == "IvanSecondaryShield";
            bool isMovingWithGrapplingHook = combatMoves.CurrentCombatMoveName == "Ivan Secondary Grappling Hook";

            bool isWakingUpAnimationPlaying = combatMoves.CurrentCombatMoveName == "IvanWakeUp";


            // any attempt to use combat when stationary updates facing
            if (!userDirectionalInputDetected && (isTryingToStartAnyCombatMove || isTryingToUseItem))
            {
                if (isWakingUpAnimationPlaying == false)
                {
                    UpdateIvansFacingFromCursor();
                }
            }


            // when using secondary, or using melee/ranged but secondary button is pressed
            // then always set facing to cursor direction
            if (isTryingToUseMelee || isTryingToUseSecondary)
            {
                if (isMovingWithRanged || isMovingWithSecondaryShield || isMovingWithGrapplingHook)
                {
                    // With a bronze-ore tool on the shield move, stick input is kept so the player
                    // can still move while facing the cursor.
                    bool useOnlyDirectionalInput = isMovingWithSecondaryShield && YagaGame.CurrentGame.Player.Inventory.EquippedTool.Data.OreId == "ore_bronze";
                    
                    //ok for ranged attack (or grappling hook) allow update even if moving
                    UpdateIvansFacingFromCursor( useOnlyDirectionalInput);
                }
            }
        }

        /// <summary>
        /// Faces along the unit vector from this object's position to the cursor. Unless
        /// directional input is allowed, it clears InputDirection, overriding the direction
        /// CheckMovementInput set earlier in the same frame.
        /// </summary>
        private void UpdateIvansFacingFromCursor(bool shouldAllowDirectionalInpunt = false)
        {
            Vector2 cursorPosition = cursor.GetCursorPosition();
            Vector2 dir = (cursorPosition - (Vector2)transform.position).normalized;

            movementData.ForceFacing(dir);

            //don't let joystick input change the direction - used for ranged attacks and secondary
            if (shouldAllowDirectionalInpunt == false)
            {
                movementData.InputDirection = Vector2.zero;
            }
        }

        // -------------------
        // CURSOR BEHAVIOURS
        // -------------------

        private void DisableMouseCursor()
        {
            Cursor.visible = false;
        }

        private void DisableIvanCursor()
        {
            cursor.gameObject.SetActive(false);
        }

        /// <summary>
        /// Does nothing until SetPlayerIndex has set PlayerInput. The cursor is shown only for
        /// keyboard play, and its position is refreshed right after it is enabled.
        /// </summary>
        private void TryEnableIvanCursor()
        {
            if (PlayerInput != null)
            {
                SupportedController controller = YagaInput.GetCurrentYagaController(this);

                bool shouldEnableCursor = controller == SupportedController.Keyboard;
                cursor.gameObject.SetActive(shouldEnableCursor);

                if (shouldEnableCursor)
                {
                    cursor.TryUpdateCursorPosition();
                }
            }
        }

        public void EnableCursorTrail(bool enabled)
        {
            cursorTrail.EnableTrail(enabled);
        }

        public void SetCursorTrailType(CursorTrailType type)
        {
            cursorTrail.SetType(type);
        }

        /// <summary>
        /// Used to disable cursor while in targetting mode, so it doesn't block the console.
        /// </summary>
        public void GoToTargetingMode()
        {
            isInFocusedPushMode = true;
            DisableIvanCursor();
        }

        /// <summary>
        /// Used to re-enable cursor when moving out of targetting mode.
        /// </summary>
        public void RemoveTargetingMode()
        {
            isInFocusedPushMode = false;
            TryEnableIvanCursor();
        }
        #endregion
        // -------------------
        // MovementInput()
        // -------------------

        public void ClearSystemPause()
        {
            requestSystemPause = false;
        }

        /// <summary>
        /// Reads both move axes and clears last frame's movement. It then either applies live input
        /// or replays the cached direction for a short time after release.
        /// </summary>
        private void CheckMovementInput()             
        {
            Vector2 inputDir = new Vector2()
            {
                x = PlayerInput.GetAxis("Move Horizontally"),
                y = PlayerInput.GetAxis("Move Vertically")
            };

            inputData.UserInputDetected = false;
            movementData.InputDirection = Vector2.zero;

            if (inputDir.magnitude > DeadZone)
            {
                // Rescales the magnitude from the range above DeadZone to 0..1: with DeadZone 0.4,
                // a raw magnitude of 0.7 becomes (0.7 - 0.4) / 0.6 = 0.5. Both stored values are
                // normalized, so only the direction is kept.
                inputDir = inputDir.normalized * (inputDir.magnitude - DeadZone) / (1.0f - DeadZone);
                inputData.UserInputDetected = true;
                movementData.InputDirection = inputDir.normalized;
                inputDirCached = inputDir.normalized;
                inputDirCacheTimeElapsedS = 0.0f;
                // Live stick input tries to cancel the current combat move on every frame it is
                // held.
                combatMoves.TryCancelCurrentMove();
            } else
            {
                // ivan will continue to move in a straight line in the direction he is going,
                // unless the user provides non-null input to the contrary.
                inputDirCacheTimeElapsedS += Time.deltaTime;

                // t grows toward 1 as time since release grows. With InputDirGravity 0.75 at 60
                // fps, 0.75^8 is about 0.100, so t is about 0.8999 after eight frames and the
                // cached direction is still used. After nine frames 0.75^9 is about 0.075, t is
                // about 0.925 and the replayed movement stops.
                float t = 1.0f - Mathf.Pow(InputDirGravity, inputDirCacheTimeElapsedS*60);
                if (t <= 0.9f)
                {
                    inputData.UserInputDetected = true;
                    movementData.InputDirection = inputDirCached.normalized;
                }
            }
        }
        // -------------------
        // CombatMovesInput()
        // -------------------
        private void SaveCombatInput()
        {
            inputData.MeleeIsPressed = PlayerInput.GetButton("Melee");
            inputData.MeleeIsUp = PlayerInput.GetButtonUp("Melee");
            inputData.MeleeIsDown = PlayerInput.GetButtonDown("Melee");

            inputData.RangedIsUp = PlayerInput.GetButtonUp("Ranged");
            inputData.RangedIsPressed = PlayerInput.GetButton("Ranged");
            inputData.RangedIsDown = PlayerInput.GetButtonDown("Ranged");

            inputData.ItemIsPressed = PlayerInput.GetButton("Item");
            inputData.SecondaryIsPressed = PlayerInput.GetButton("SecondaryAttack");
            inputData.SecondaryIsDown = PlayerInput.GetButtonDown("SecondaryAttack");
            inputData.SecondaryIsUp = PlayerInput.GetButtonUp("SecondaryAttack");
            inputData.BlockIsPressed = false;
        }

        // ----------------------
        // UI TRIGGER INFORMATION
        // ----------------------

        // Checks for input buttons that are most relevant to gameplay:
        //                  - Escape: Pause Menu (Not HUD)
        //                  - C     : Inventory & Crafting (HUD Only)
        private void CheckOpenUIInput()
        {            
            if (delayedFramesPause > 0)
            {
                delayedFramesPause--;
                return;
            }

            bool wasSystemPauseRequested = requestSystemPause;
            requestSystemPause = false;
            if (ScreenManagementGlobals.ScreenStack.Count > 0)
            {
                return;
            }
            
            if (PlayerInput.GetButtonUp("Menu") || wasSystemPauseRequested)
            {
                YagaGame.Director.DoMenuFromGameplay(this, "pause_menu");
            }

            // Either binding opens the character screen, but not on a frame with a pause request
            // and not while a forge or anvil move is active.
            if (PlayerInput.GetButtonUp("CharacterScreen") || PlayerInput.GetButtonUp("CharacterScreenMFi"))
            {
                //don't allow opening the menu during smithing 
                if (wasSystemPauseRequested == false)
                {
                    CombatMove move = GetComponent<CombatMoves>().ActiveCombatMove;
                    if (move == null || (move.Settings.Name != "IvanForge" && move.Settings.Name != "IvanForgeAnvil"))
                    {
                        YagaGame.Director.DoMenuFromGameplay(this, "character_menu");
                    }
                }
            }

            if (PlayerInput.GetButtonUp("Minimap") && !wasSystemPauseRequested)
            {
                // The minimap is requested through a persistent event with no arguments rather
                // than through the director.
                Globals.Instance.Events.PostPersistentEvent((uint)YagaEventId.OnRoomMapRequested, null);
            }
        }
        #region CombatRelated

        private void NotifyMoveNotAvailable()
        {
            YagaEventsHelper.PostUISoundEvent(UISfx.LuckNotAvailable);
        }
        /// <summary>
        /// Each block may overwrite actionButtonId, so when several buttons go down in one frame
        /// the last match wins, in the order melee, ranged, secondary, dodge, item. Ranged needs
        /// the hammer in hand. Secondary needs tool permission and an equipped tool. Item needs a
        /// magic item equipped and magic permission; a denied tool or item press plays the
        /// not-available sound. A dodge press near a prompt on a joystick clears actionButtonId.
        /// When an action remains, LastButtonPressedId is incremented and the request is posted
        /// with level 0.
        /// </summary>
        private void CheckCombatInput()
        {
            string actionButtonId = null;
            string combatMoveName = null;
            Weapon attackWeapon = null;

            Inventory ivanInventory = YagaGame.CurrentGame.Player.Inventory;

            if (PlayerInput.GetButtonDown("Melee"))
            {
                actionButtonId = "Melee";
                attackWeapon = ivanInventory.EquippedHammer;
            }
            if (PlayerInput.GetButtonDown("Ranged") && ivanInventory.IsHammerInHand)
            {
                actionButtonId = "Ranged";
                attackWeapon = ivanInventory.EquippedHammer;
            }
            int attackLevel = 0;
            if (PlayerInput.GetButtonDown("SecondaryAttack"))
            {
                if (CanIvanUseTools)
                {
                    Weapon equippedTool = ivanInventory.EquippedTool;
                    if (equippedTool != null)
                    {
                        actionButtonId = "SecondaryAttack";
                        combatMoveName = equippedTool.Definition.CombatMoveName;
                        attackWeapon = equippedTool;
                    }
                }
                else
                {
                    NotifyMoveNotAvailable();
                }
            }
            if (PlayerInput.GetButtonDown("Dodge"))
            {
                actionButtonId = "Dodge";

                //mfi controller uses the same button as dodge and character menu - 
                bool usingMFIController = GetLastActiveController().type == ControllerType.Joystick;

                if (IsNearPrompt)
                {
                    if (usingMFIController)
                        actionButtonId = null; //don't dodge if we have this open - likely to dig if we keep pressing the dodge button
                }
            }

            if (PlayerInput.GetButtonDown("Item"))
            {
                if (string.IsNullOrEmpty(ivanInventory.EquippedMagicItem) == false)
                {
                    if (CanIvanUseMagic)
                    {
                        actionButtonId = "Item";
                        // A missing item definition still posts the Item action, just without a
                        // move name taken from the item.
                        items.Item item = Globals.Content.Items.GetById(ivanInventory.EquippedMagicItem);
                        if (item != null)
                        {
                            combatMoveName = item.CombatMoveName;
                        }

                    }
                    else
                    {
                        NotifyMoveNotAvailable();
                    }
                }
            }

            if (actionButtonId != null)
            {
                inputData.LastButtonPressedId++;
                entity.PostSelfEvent((uint) YagaEventId.OnIvanCombatMoveChanging,
                    new IvanCombatMoveChangingEventArgs()
                    {
                        CombatMoveAction = actionButtonId,
                        CombatMoveName = combatMoveName,
                        CurrentMoveWeapon = attackWeapon,
                        CombatMoveLevel = attackLevel
                    });
            }
        }
        #endregion
        #region ControllerInput
        /// <summary>
        /// Enables exactly the named map set and records UI mode: UI, dialogue and cutscene maps
        /// hide the cursor and keep OnUpdate from showing it again, while any other name leaves UI
        /// mode.
        /// </summary>
        public void PushRewiredMap(string name)
        {
            SetRewiredMap(name);

            if (name == "UI Map" || name == "Dialogue Map" || name == "Cutscene Map")
            {
                isInUIMode = true;
                DisableIvanCursor();
            } else
            {
                isInUIMode = false;
            }
        }

        /// <summary>
        /// Disables every map of this player, then enables the pause map (except for dialogue and
        /// cutscene), the movement map for names containing Ivan, and finally the named map,
        /// mirroring each into UIControllerDisconnect's list. For example, Ivan Map enables Ivan
        /// Pause Map, Ivan Movement Map and Ivan Map, while UI Map enables Ivan Pause Map and UI
        /// Map and stops movement.
        /// </summary>
        private void SetRewiredMap(string name)
        {
            IEnumerable<ControllerMap> maps = PlayerInput.controllers.maps.GetAllMaps();
            foreach (ControllerMap map in maps)
            {
                map.enabled = false;
            }

            UIControllerDisconnect.ClearEnabledControllerMaps();
            if (name != "Dialogue Map" && name != "Cutscene Map")
            {
                AddRewiredMap("Ivan Pause Map");
                UIControllerDisconnect.AddEnabledControllerMap("Ivan Pause Map");
            }

            if (name.Contains("Ivan"))
            {
                 AddRewiredMap("Ivan Movement Map");
                 UIControllerDisconnect.AddEnabledControllerMap("Ivan Movement Map");
            }

            AddRewiredMap(name);
            UIControllerDisconnect.AddEnabledControllerMap(name);

            ActiveMap = name;
            delayedFramesActions = 2; // this avoids buttons being interpreted as soon as we swap to new map
            delayedFramesPause = 20; // this avoids buttons being interpreted as soon as we swap to new map (prior to fix it was a leftover event on same button)

            if (name == "UI Map" || name == "Dialogue Map" || name == "Cutscene Map")
            {
                StopIvan();
            }
        }

        /// <summary>
        /// Enables the map category under a fixed layout for each of the keyboard, joystick, mouse
        /// and custom controller types.
        /// </summary>
        private void AddRewiredMap(string name)
        {
            PlayerInput.controllers.maps.SetMapsEnabled(true, ControllerType.Keyboard, name, "IvanKeyboardLayout");
            PlayerInput.controllers.maps.SetMapsEnabled(true, ControllerType.Joystick, name, "IvanJoyLayout");
            PlayerInput.controllers.maps.SetMapsEnabled(true, ControllerType.Mouse, name, "IvanMouseLayout");
            PlayerInput.controllers.maps.SetMapsEnabled(true, ControllerType.Custom, name, "IvanTouchLayout");
        }

        public Controller GetLastActiveController()
        {
            return PlayerInput.controllers.GetLastActiveController();
        }
        #endregion

        /// <summary>
        /// Called when switching to a UI, dialogue or cutscene map so the character doesn't keep
        /// moving from the last input.
        /// </summary>
        private void StopIvan()
        {
            movementData.StopMovement();
        }
    }
}
