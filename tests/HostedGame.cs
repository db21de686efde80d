using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;
using YagaScreenManagement;

/// <summary>
/// The game as the host starts it, one for each test: the first scene, run until the main menu
/// shows over the current game's level, with the saves in a folder of their own. Each test starts
/// from the engine as a new process has it, whatever the test before it left; disposing ends the
/// run.
/// </summary>
public abstract class HostedGame : IDisposable
{
    protected readonly string Saves = Path.Combine(Path.GetTempPath(), "hosted_game_" + Guid.NewGuid());

    /// <param name="start">False for a test that writes the saves before it starts the game.</param>
    protected HostedGame(bool start = true)
    {
        Quit();
        Directory.CreateDirectory(Saves);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Saves);
        if (start) Start();
    }

    protected static Entity Player => Globals.Instance.CurentGameState.GetPlayer(0).GetComponent<Entity>();

    /// <summary>
    /// Stamina and willpower together: a blow takes the stamina first.
    /// </summary>
    protected static float Health(Entity entity)
    {
        var stats = entity.GetComponent<CharacterStats>();
        return stats.CurrentStamina + stats.CurrentWillpower;
    }

    /// <summary>
    /// What the host does: it loads the first scene and runs the frames; the game loads its level
    /// and shows the main menu.
    /// </summary>
    protected static void Start()
    {
        SceneManager.LoadScene("boot");
        Assert.True(EngineLoop.FramesUntil(() => YagaGame.Director != null && !YagaGame.Director.IsDuringLoading() && ScreenManagementGlobals.ScreenStack.Count > 0, 900));
    }

    /// <summary>
    /// The main menu put away and gameplay started, as resuming the game does.
    /// </summary>
    protected static void Play()
    {
        YagaGame.Director.StartGameplay(false);
        EngineLoop.Frames(2);
    }

    /// <summary>
    /// Ends the run: every object goes, those kept across scene loads too, and what the game keeps
    /// in statics goes back to its start (an empty screen stack, time at its pace, no axis held,
    /// the mouse at rest, the random numbers from their seed).
    /// </summary>
    protected static void Quit()
    {
        foreach (GameObject root in SceneRegistry.RootObjects())
        {
            UnityEngine.Object.DestroyImmediate(root);
        }
        ScreenManagementGlobals.ScreenStack = new ScreenStack();
        YagaTime.SetMasterGameTimeScale(1f);
        YagaTime.SetGameplayTimeScale(1f);
        Rewired.ReInput.SetAxis("Move Horizontally", 0f);
        Rewired.ReInput.SetAxis("Move Vertically", 0f);
        Input.mousePosition = Vector3.zero;
        UnityEngine.Random.InitState(0);
    }

    public void Dispose()
    {
        Quit();
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
        Environment.SetEnvironmentVariable("GAME_DEV_BUILD", null);
        Directory.Delete(Saves, true);
    }
}
