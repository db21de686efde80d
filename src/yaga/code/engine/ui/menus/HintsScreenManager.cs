/*
 * Refreshes the hints screen's prompts when it opens. While visible, it closes on release of the
 * Menu button, except while a controller disconnect is in progress.
 */
using yaga.code.game.utils;

namespace yaga.code.engine.ui.menus
{
    internal class HintsScreenManager : YagaShowHideScreenManager
    {
        private string lastControllerName;

        protected override void OnMenuAdded(YagaEventArgs eventArgs)
        {
            base.OnMenuAdded(eventArgs);
            UpdatePrompts();
        }
        
        protected override void OnMenuClosing()
        {
            base.OnMenuClosing();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if(UIControllerDisconnect.disconnectInProgress)
                return;
                
            if(isVisible && playerController.PlayerInput.GetButtonUp("Menu"))
                CloseMenu();
        }
    }
}
