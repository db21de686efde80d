// Stand-in for the macOS sleep-manager plug-in, which keeps the machine awake while the game runs:
// there is no machine to keep awake.
public static class MacOSSleepManagerPlugin
{
    public static void Enable(string appName) { }
}
