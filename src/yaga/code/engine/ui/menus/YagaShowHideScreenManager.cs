/*
 * Connects one ShowHideScreen to the screen stack under the id in MenuName, and shows or hides it
 * in answer to AddMenu and RemoveMenu persistent events carrying that menu name. AddMenu stores
 * the requesting player controller, pushes the screen and calls OnMenuAdded, after which
 * navigation controllers get the controller; CloseMenu calls OnMenuClosing and removes the screen.
 * While the screen is visible, each update polls that controller's Menu and BButton releases after
 * a 10-frame delay. Those releases go to OnUserPressedCancel, which closes the menu when
 * ScreenCanBeClosedByUser is set. Subclasses hook in through the virtual methods and the prompt
 * and post-effect helpers.
 */
using System.Collections.Generic;
using I2.Loc;
using PixelCrushers;
using PixelCrushers.DialogueSystem;
using yaga.code.engine.audio;
using yaga.code.engine.logic;
using yaga.code.engine.metaworld;
using yaga.code.engine.systems;
using yaga.code.engine.systems.pathfinding;
using yaga.code.engine.systems.scripting;
using yaga.code.engine.systems.nesting;
using yaga.code.game;
using yaga.code.game.behaviours;
using yaga.code.game.prefabs;
using yaga.code.game.data;
using yaga.code.game.data.wfile;
using yaga.code.game.audio;
using yaga.code.game.entity;
using yaga.code.game.scriptableobjects;
using yaga.code.game.scriptableobjects.entities;
using yaga.code.game.utils;
using yaga.code.game.ui.menus;
using yaga.code.engine.hardware;
using yaga.code.game.ui;
using yaga.code.game.ui.tools;
using yaga.code.engine.ui.menus;


using yaga.code.engine.YagaContainers;
using yaga.code.engine.fsm;
using yaga.code.game.scriptableobjects.datatypes;

using yaga.code.game.scriptableobjects.items;
using yaga.code.game.behaviours.events;
using yaga.code.game.behaviours.dialogue;
using yaga.code.game.behaviours.fx;

using UnityEngine;
using DG.Tweening;
using TMPro;
using Yaga = yaga.code.game.utils.YagaGame;

namespace yaga.code.engine.ui.menus
{
    public class YagaShowHideScreenManager : YagaSceneManager
    {
        public ShowHideScreen Menu;

        // This is the yaga screen management scree name
        [Strings.YagaProperty("yaga.code.game.Strings+ScreenIds.Values")]
        public string MenuName;

        public bool ScreenCanBeClosedByUser = true;

        protected bool isVisible;

        protected PlayerController playerController;

        protected int inputDelayedFrames;

        bool cachedPlayerControllerState;
        PostProcType cachedPostProcEffect;

        YagaBusSystem.FrameEventCallback AddMenu_cb;
        YagaBusSystem.FrameEventCallback RemoveMenu_cb;

        /// <summary>
        /// Callbacks are cached before base.OnStart. The canvas is drawn by the UI camera on the UI
        /// sorting layer at order 200, and only then is the menu registered and both stack events
        /// subscribed.
        /// </summary>
        protected override void OnStart()
        {
            AddMenu_cb = AddMenu;
            RemoveMenu_cb = RemoveMenu;
            base.OnStart();

            Canvas canvas = Menu.GetComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = Globals.Instance.UICamera;
            canvas.sortingLayerName = "UI";
            canvas.sortingOrder = 200;

            YagaScreenManagement.ScreenManagementGlobals.ScreenStack.Register(YagaScreenManagement.ScreenIds.GetScreen(MenuName), Menu);
            YagaScreenManagement.ScreenManagementGlobals.ScreenStack.ScreenShown += OnScreenShown;
            YagaScreenManagement.ScreenManagementGlobals.ScreenStack.ScreenHidden += OnScreenHidden;
        }

        /// <summary>
        /// Stack events fire for every screen, so only those matching MenuName count; showing also
        /// restarts the 10-frame input delay.
        /// </summary>
        private void OnScreenShown(string screenName)
        {
            if (screenName != MenuName)
                return;

            isVisible = true;
            inputDelayedFrames = 10;
        }

        private void OnScreenHidden(string screenName)
        {
            if (screenName != MenuName)
                return;

            isVisible = false;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.AddMenu, MenuName, AddMenu_cb);
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.RemoveMenu, MenuName, RemoveMenu_cb);

            if (isVisible)
            {
                ListenToUserInput();
            }
        }

        /// <summary>
        /// Each call during the delay uses up one frame, so with inputDelayedFrames at 10 the 11th
        /// call is the first to read input. Nothing is read without a player controller, which only
        /// AddMenu assigns, or during a controller disconnect. The mouse cursor is shown only when
        /// the current controller is the keyboard.
        /// </summary>
        void ListenToUserInput()
        {
            if (inputDelayedFrames > 0)
            {
                inputDelayedFrames--;
                return;
            }

            if (playerController == null)
            {
                return;
            }

            if (UIControllerDisconnect.disconnectInProgress == true)
            {
                return;
            }

            SupportedController currentYagaController = YagaInput.GetCurrentYagaController(playerController);
            Cursor.visible = (currentYagaController == SupportedController.Keyboard);

            // Either button counts as cancel on release.
            if (playerController.PlayerInput.GetButtonUp("Menu"))
            {
                OnUserPressedCancel();
            }

            if (playerController.PlayerInput.GetButtonUp("BButton"))
            {
                OnUserPressedCancel();
            }
        }

        /// <summary>
        /// Every menu instance sees every AddMenu event and ignores those naming another menu; a
        /// null player controller is stored as well, which keeps ListenToUserInput from reading
        /// input.
        /// </summary>
        void AddMenu(YagaEventArgs eventArgs)
        {
            UIRequestedEventArgs eArgs = eventArgs as UIRequestedEventArgs;
            if (eArgs.MenuName != MenuName)
                return;

            playerController = eArgs.PlayerController;
            if (playerController != null)
            {
                playerController.ClearSystemPause();
            }

            YagaScreenManagement.ScreenManagementGlobals.ScreenStack.Add(YagaScreenManagement.ScreenIds.GetScreen(MenuName),
                default(YagaScreenManagement.ScreenParams));


            isVisible = true;
            OnMenuAdded(eventArgs);
            // Set after OnMenuAdded, overriding any value OnScreenShown gave it.
            inputDelayedFrames = 10;
            UpdateNavigationControllers(playerController); // this needs to happen after the OnMenuAdded is called, since some of the MenuAction that are created in inherited classes are created there
        }

        void RemoveMenu(YagaEventArgs eventArgs)
        {
            UIRequestedEventArgs eArgs = eventArgs as UIRequestedEventArgs;
            if (eArgs.MenuName != MenuName)
                return;

            CloseMenu();
        }

        /// <summary>
        /// Overridable cancel handling; the default closes only when ScreenCanBeClosedByUser is
        /// true.
        /// </summary>
        protected virtual void OnUserPressedCancel()
        {
            if (ScreenCanBeClosedByUser)
                CloseMenu();
        }

        /// <summary>
        /// isVisible is cleared first so no more input is read, and OnMenuClosing runs while the
        /// screen is still on the stack.
        /// </summary>
        public void CloseMenu()
        {
            isVisible = false;
            OnMenuClosing();
            YagaScreenManagement.ScreenManagementGlobals.ScreenStack.Remove(YagaScreenManagement.ScreenIds.GetScreen(MenuName));
        }

        /// <summary>
        /// The default setup makes every Button under this object interactable again; overrides
        /// that skip base lose this.
        /// </summary>
        protected virtual void OnMenuAdded(YagaEventArgs eventArgs)
        {
            var buttons = gameObject.GetComponentsInChildren<UnityEngine.UI.Button>();
            foreach (var child in buttons)
            {
                child.interactable = true;
            }
        } 

        protected virtual void OnMenuClosing()
        {
           
        }

        /// <summary>
        /// Keeps what TransitionTo returns so that RestorePostEffects can transition to it; without
        /// an earlier ChangePostEffects it restores the enum's default value.
        /// </summary>
        protected void ChangePostEffects(PostProcType postProcType)
        {
            cachedPostProcEffect = Globals.Instance.PostProcEffects.TransitionTo(postProcType);  
        }

        protected void RestorePostEffects()
        {
            Globals.Instance.PostProcEffects.TransitionTo(cachedPostProcEffect); 
        }


        /// <summary>
        /// The listed prompts and every ControllerAwarePrompt below this object, inactive ones
        /// included, are bound to the stored player controller; a listed prompt that is also a
        /// descendant is bound twice.
        /// </summary>
        protected void UpdatePrompts(params GameObject[] prompts)
        {
            foreach (var prompt in prompts)
            {
                ControllerAwarePrompt cap = prompt.GetComponent<ControllerAwarePrompt>();
                cap.SetPlayerController(playerController, 0.0f);
            }

            var descendentPrompts = GetComponentsInChildren<ControllerAwarePrompt>(true);
            if (descendentPrompts == null)
                return;

            foreach (ControllerAwarePrompt prompt in descendentPrompts)
            {
                prompt.SetPlayerController(playerController, 0.0f);
            }
        }

        /// <summary>
        /// Includes inactive children, so navigation in hidden parts of the menu also gets the
        /// controller.
        /// </summary>
        protected void UpdateNavigationControllers(PlayerController controller)
        {
            var navigationControllers = GetComponentsInChildren<UINavigationController>(true);
            if (navigationControllers == null)
                return;

            foreach (UINavigationController navController in navigationControllers)
            {
                navController.UpdatePlayerController(controller);
            }

        } 

    }
}
