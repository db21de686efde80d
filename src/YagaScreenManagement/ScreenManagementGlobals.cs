/*
 * Holds the one shared ScreenStack, created by the static constructor before first access.
 */
namespace YagaScreenManagement
{
    public static class ScreenManagementGlobals
    {
        public static ScreenStack ScreenStack;

        static ScreenManagementGlobals()
        {
            ScreenStack = new ScreenStack();
        }
    }
}
