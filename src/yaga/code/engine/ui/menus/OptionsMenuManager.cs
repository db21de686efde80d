/*
 * Options screen built on the shared show/hide screen base. It finds its back indicator once at
 * start and passes it as the prompt when the menu is added. On closing, it saves settings data
 * only when GetSettingsSaveEnabled returns false.
 */
using yaga.code.game.utils;

namespace yaga.code.engine.ui.menus
{
    class OptionsMenuManager : YagaShowHideScreenManager
    {
        private UnityEngine.GameObject closeAction;

        protected override void OnStart()
        {
            base.OnStart();
            // If this child path is missing, Find returns null and reading gameObject throws.
            closeAction = transform.Find("options_menu_canvas/background/bottom_bar/back_indicator").gameObject;
        }

        protected override void OnMenuAdded(YagaEventArgs eventArgs)
        {
            base.OnMenuAdded(eventArgs);

            UpdatePrompts(new UnityEngine.GameObject[] { closeAction });
        }

        protected override void OnMenuClosing()
        {
            base.OnMenuClosing();

            if (!YagaGame.MetaData.GetSettingsSaveEnabled())
            {
                YagaGame.MetaData.SaveSettingsData(true);
            }
        }

        public void OnControllerButtonsPressed()
        {
            YagaEventsHelper.PostAddMenuEvent(playerController, "controller_button_layout_menu", null, false);
        }
    }
}
