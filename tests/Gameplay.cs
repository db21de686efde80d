using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using yaga.code.engine;
using yaga.code.game.utils;
using Object = UnityEngine.Object;

/// <summary>
/// The game started as the host starts it (the first scene, its level, the main menu over it),
/// then in gameplay.
/// </summary>
public sealed class Gameplay : IDisposable
{
    readonly string saveDir = Path.Combine(Path.GetTempPath(), "gameplay-tests-" + Guid.NewGuid());

    public Gameplay()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", saveDir);
        SceneManager.LoadScene("boot");
        EngineLoop.Frames(360);
        YagaGame.Director.StartGameplay(false);
    }

    public Entity Player => Globals.Instance.CurentGameState.GetPlayer().GetComponent<Entity>();

    public void Dispose()
    {
        foreach (GameObject root in SceneRegistry.RootObjects()) Object.DestroyImmediate(root);
        YagaTime.SetMasterGameTimeScale(1f);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
        if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
    }
}
