/*
 * A condition that passes when the screen stack's CurrentShownScreen equals the screen that
 * ScreenIds.GetScreen returns for MenuName.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas.conditiontasks
{
    [Category("Yaga")]
    [Name("Is menu opened")]
    [Icon("Yaga")]

    public class IsMenuOpen : ConditionTask
    {
        public BBParameter<string> MenuName;

        protected override bool OnCheck()
        {
            // Equals is called on the current screen's object, so that type's equality decides the
            // result.
            return YagaScreenManagement.ScreenManagementGlobals.ScreenStack.CurrentShownScreen().Equals(
                YagaScreenManagement.ScreenIds.GetScreen(MenuName.value)
                );
        }
    }
}
