/*
 * Pause screen: opening it switches the director into pause-screen menu mode and shows the root
 * navigation panel, and closing it resumes gameplay. Buttons switch between the root and
 * help-and-options panels, or push further menus by posting add-menu events. Both quit paths go
 * through a confirmation menu that receives the quit action to run.
 */
using UnityEngine;
using yaga.code.game;
using yaga.code.game.utils;
using static YagaScreenManagement.ScreenManagementGlobals;

namespace yaga.code.engine.ui.menus
{
    class PauseMenuManager : YagaShowHideScreenManager
    {
        public UINavigationController rootNavigationController;
        public UINavigationController helpAndOptionsNavigationController;

        protected override void OnMenuAdded(YagaEventArgs eventArgs)
        {
            base.OnMenuAdded(eventArgs);

            YagaGame.Director.EnterMenuMode(PostProcType.PauseScreen);
            // Always reopens on the root panel, even if the menu last closed with help and options
            // showing.
            OnBackToRoot();

            rootNavigationController.ResetNavigationData();
            
        }

        protected override void OnMenuClosing()
        {
            base.OnMenuClosing();
            YagaGame.Director.DoGameplay(true);
        }

        //various navigation methods.

        public void OnHelpAndOptions()
        {
            rootNavigationController.gameObject.SetActive(false);
            helpAndOptionsNavigationController.gameObject.SetActive(true);

            // The newly shown panel starts with fresh navigation data.
            helpAndOptionsNavigationController.ResetNavigationData();
        }

        public void OnBackToRoot()
        {
            rootNavigationController.gameObject.SetActive(true);
            helpAndOptionsNavigationController.gameObject.SetActive(false);
        }

        public void OnAchievements()
        {
            YagaEventsHelper.PostAddMenuEvent(playerController, "achievements_menu", null, false);
        }

        public void OnCredits()
        {
            YagaEventsHelper.PostAddMenuEvent(playerController, "credits_menu", null, false);
        }

        //navigation until back is pressed, or a menu is pushed. Example: options menu
        public void OnOptionsPressed()
        {
            YagaEventsHelper.PostAddMenuEvent(playerController, "options_menu", null, false);
            rootNavigationController.ResetNavigationData();
        }

        public void OnHelpPressed()
        {
            YagaEventsHelper.PostAddMenuEvent(playerController, "hints_menu", null, false);
            rootNavigationController.ResetNavigationData();
        }

        public void OnControllerButtonsPressed()
        {
            YagaEventsHelper.PostAddMenuEvent(playerController, "controller_button_layout_menu", null, false);
            rootNavigationController.ResetNavigationData();
        }

        public void OnCheatsPressed()
        {
            YagaEventsHelper.PostAddMenuEvent(playerController, "cheats_menu", null, false);
            rootNavigationController.ResetNavigationData();
        }

        public void RestartDemo()
        {
            // The pause menu is taken off the screen stack before the director resets.
            YagaScreenManagement.ScreenManagementGlobals.ScreenStack.Remove(YagaScreenManagement.ScreenIds.GetScreen("pause_menu"));
                        
            YagaGame.Director.MenuResetData();
        }

        public void OnQuitToMainMenu()
        {
            // Loading the start scene runs only after the player confirms.
            RequestQuitConfirmation(LoadStartScene);
        }

        public void OnQuitToDesktop()
        {
            // Application.Quit does nothing in the Unity editor.
            RequestQuitConfirmation(Application.Quit);
        }

        /// <summary>
        /// The confirmation's Yes takes the confirmation off the stack, which shows this menu
        /// again, before quitting.
        /// </summary>
        private void RequestQuitConfirmation(UnityEngine.Events.UnityAction quit)
        {
            // The menu name is given both as the event target and in the arguments, which carry
            // the player controller and the action QuitMenuManager binds to Yes.
            YagaEventsHelper.PostAddMenuEvent(playerController, "confirm_quit_menu", new QuitMenuRequestedArgs
            {
                MenuName = "confirm_quit_menu",
                PlayerController = playerController,
                OnQuit = () =>
                {
                    YagaScreenManagement.ScreenManagementGlobals.ScreenStack.Remove(YagaScreenManagement.ScreenIds.GetScreen("confirm_quit_menu"));
                    quit();
                }
            });
        }

        private void LoadStartScene()
        {
            // Order: game state is cleared and gameplay resumed, then the pause menu leaves the
            // stack, and only then is the start state loaded.
            Globals.Instance.ClearGameState();
            YagaGame.Director.DoGameplay(true);
            YagaScreenManagement.ScreenManagementGlobals.ScreenStack.Remove(YagaScreenManagement.ScreenIds.GetScreen("pause_menu"));
            YagaGame.Director.LoadGameStateAtGameStart();
        }
    }
}
