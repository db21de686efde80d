/*
 * Binds the confirmation's Yes button to the OnQuit action carried by the QuitMenuRequestedArgs
 * that opened this menu.
 */
using UnityEngine.UI;

namespace yaga.code.engine.ui.menus
{
    class QuitMenuManager : YagaShowHideScreenManager
    {
        public Button Yes;

        protected override void OnMenuAdded(YagaEventArgs eventArgs)
        {
            base.OnMenuAdded(eventArgs);

            QuitMenuRequestedArgs quitMenuRequestedArgsEA = eventArgs as QuitMenuRequestedArgs;
            // Clears runtime listeners added by earlier openings, so Yes runs only the latest
            // action.
            Yes.onClick.RemoveAllListeners();
            Yes.onClick.AddListener(quitMenuRequestedArgsEA.OnQuit);
        }
    }
}
