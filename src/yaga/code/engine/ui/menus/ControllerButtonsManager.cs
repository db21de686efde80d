/*
 * Shows the controller-button layout screen and keeps its visible layout matching the player's
 * last active controller. OnStart finds the back prompt, and OnMenuAdded updates the prompts with
 * it. While the screen is visible and no controller disconnect is in progress, OnUpdate checks the
 * active controller each frame. A new controller name swaps the layout, and releasing the Menu
 * button closes the screen.
 */
using DG.Tweening;
using Rewired;
using yaga.code.game.scriptableobjects;
using yaga.code.game.scriptableobjects.datatypes;
using yaga.code.game.ui;
using yaga.code.game.utils;

namespace yaga.code.engine.ui.menus
{
    internal class ControllerButtonsManager : YagaShowHideScreenManager
    {
        public UnityEngine.GameObject DefaultLayout;
        public UnityEngine.GameObject KeyboardLayout;
        public UnityEngine.GameObject PS4Layout;
        public UnityEngine.GameObject XboxLayout;
        public UnityEngine.GameObject SwitchLayout;
        public UnityEngine.GameObject AppleLayout;
        public UnityEngine.GameObject XboxAppleLayout;
        
        public UnityEngine.GameObject PS4AppleLayout;
        
        private UnityEngine.GameObject actionClose;
        /// <summary>
        /// Starts empty, so the first active controller with a name triggers a layout change.
        /// </summary>
        private string lastControllerName;

        protected override void OnStart()
        {
            base.OnStart();
            actionClose = transform.Find("controller_buttons_layout_canvas/bottom_bar/back_indicator").gameObject;
            lastControllerName = string.Empty;
        }

        protected override void OnMenuAdded(YagaEventArgs eventArgs)
        {
            base.OnMenuAdded(eventArgs);
            UpdatePrompts(actionClose);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if(UIControllerDisconnect.disconnectInProgress)
                return;
            
            if(isVisible)
                CheckCurrentControllerType();
        }

        private void CheckCurrentControllerType()
        {
            // With no active controller, the whole check is skipped, including the Menu close.
            Controller currentController = playerController.GetLastActiveController();
            if(currentController == null)
            {
                return;
            }
            // The layout is rebuilt only when the controller name changes, not every frame.
            if(lastControllerName != currentController.name)
            {
                ChangeButtonsLayout(currentController.name);
            }
            if(playerController.PlayerInput.GetButtonUp("Menu"))
            {
                CloseMenu();
            }
        }

        private void ChangeButtonsLayout(string name)
        {
            // An empty name leaves lastControllerName unchanged, so the check repeats the next
            // frame.
            if(string.IsNullOrEmpty(name))
            {
                return;
            }
            lastControllerName = name;
            
            SupportedController currentYagaController = YagaInput.GetCurrentYagaController(playerController);
            
            // Every layout is switched off first, so only the one picked below is left on.
            DefaultLayout.SetActive(false);
            KeyboardLayout.SetActive(false);
            XboxLayout.SetActive(false);
            XboxAppleLayout.SetActive(false);
            SwitchLayout.SetActive(false);
            AppleLayout.SetActive(false);
            PS4Layout.SetActive(false);
            PS4AppleLayout.SetActive(false);
            switch(currentYagaController)
            {
                case SupportedController.ControllerPS4:
                    PS4Layout.SetActive(true);
                    break;
                case SupportedController.ControllerXBOX:
                    XboxLayout.SetActive(true);
                    break;
                case SupportedController.Keyboard:
                    KeyboardLayout.SetActive(true);
                    break;
                // Controller types without their own case get DefaultLayout. Where default sits
                // among the cases does not change which case matches.
                default:
                    DefaultLayout.SetActive(true);
                    break;
                case SupportedController.ControllerSwitch:
                    SwitchLayout.SetActive(true);
                    break;
                // Apple and touch controllers share AppleLayout.
                case SupportedController.ControllerApple:
                case SupportedController.ControllerTouch:
                    AppleLayout.SetActive(true);
                    break;
            }
        }
    }
}
