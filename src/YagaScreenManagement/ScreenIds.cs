/*
 * Maps screen names to shared ScreenId instances built once from Strings.ScreenIds.Values;
 * GetScreen returns the cached one, or default(ScreenId) after a YagaDebug.LogError call when the
 * name is absent.
 */
using System.Collections.Generic;

namespace YagaScreenManagement
{
    public static class ScreenIds
    {
        private static Dictionary<string, ScreenId> allScreens;

        static ScreenIds()
        {
            allScreens = new Dictionary<string, ScreenId>();
            foreach (string screenName in yaga.code.game.Strings.ScreenIds.Values)
            {
                // Dictionary.Add throws on a repeated name, which fails the static constructor so
                // every later use of ScreenIds throws TypeInitializationException.
                allScreens.Add(screenName, new ScreenId(screenName));
            }
        }

        public static ScreenId GetScreen(string name)
        {
            ScreenId screen;
            if (allScreens.TryGetValue(name, out screen))
            {
                return screen;
            }
            yaga.code.engine.YagaDebug.LogError(string.Format("screen id {0} not found!", name));
            return default(ScreenId);
        }
    }
}
