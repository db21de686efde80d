using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using yaga.code.engine;
using yaga.code.game.utils;
using YagaScreenManagement;

/// <summary>
/// The game as the host starts it: the first scene, with no screen on the stack yet, run until the
/// main menu shows over the current game's level, with the saves in a folder of their own.
/// Disposing ends the run.
/// </summary>
public abstract class HostedGame : IDisposable
{
    readonly string saves = Path.Combine(Path.GetTempPath(), "hosted_game_" + Guid.NewGuid());

    protected HostedGame()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", saves);
        ScreenManagementGlobals.ScreenStack = new ScreenStack();
        SceneManager.LoadScene("boot");
        Assert.True(EngineLoop.FramesUntil(() => ScreenManagementGlobals.ScreenStack.Count > 0, 600));
    }

    protected static Entity Player => Globals.Instance?.CurentGameState?.GetPlayer()?.GetComponent<Entity>();

    public void Dispose()
    {
        while (ScreenManagementGlobals.ScreenStack.Count > 0)
        {
            ScreenManagementGlobals.ScreenStack.Remove(ScreenManagementGlobals.ScreenStack.CurrentShownScreen());
        }
        foreach (GameObject root in SceneRegistry.RootObjects())
        {
            UnityEngine.Object.DestroyImmediate(root);
        }
        YagaTime.SetMasterGameTimeScale(1f);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
        if (Directory.Exists(saves)) Directory.Delete(saves, true);
    }
}
