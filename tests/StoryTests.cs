using System;
using System.IO;
using System.Linq;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;
using YagaScreenManagement;
using Object = UnityEngine.Object;

/// <summary>
/// The story as the host plays it: a new game from the first menu, the Sudice dialogues answered
/// with the dialogue buttons, and the player killed by an enemy of the level.
/// </summary>
public class StoryTests : IDisposable
{
    const string Sudice = "DialogueManager/DialogueUI/main_panel/sudice_choices/";

    readonly string saveDir = Path.Combine(Path.GetTempPath(), "story-tests-" + Guid.NewGuid());

    public StoryTests()
    {
        Directory.CreateDirectory(saveDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", saveDir);
    }

    public void Dispose()
    {
        while (ScreenManagementGlobals.ScreenStack.Count > 0)
        {
            ScreenManagementGlobals.ScreenStack.Remove(ScreenManagementGlobals.ScreenStack.CurrentShownScreen());
        }
        foreach (GameObject root in SceneRegistry.RootObjects())
        {
            Object.DestroyImmediate(root);
        }
        YagaTime.SetMasterGameTimeScale(1f);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
        Directory.Delete(saveDir, true);
    }

    [Fact]
    public void Experiment()
    {
        NewGameInChapter(0);
        Entity player = Player;
        var enemy = Object.Instantiate(Resources.Load<GameObject>("characters/vodyanoy"), player.transform.position + new Vector3(1.5f, 0, 0), Quaternion.identity).GetComponent<Entity>();
        var stats = player.GetComponent<CharacterStats>();
        yaga.code.game.combat.CombatRules.ResolveAttackDamage(enemy, player, new yaga.code.game.combat.datatypes.AttackValues { ComputedDamage = 1000 }, Vector2.right, default, false, true);
        for (int i = 0; i < 60 * 60 && !player.IsDead; i++) { EngineLoop.Frames(1); if (i == 100) yaga.code.game.combat.CombatRules.ResolveAttackDamage(enemy, player, new yaga.code.game.combat.datatypes.AttackValues { ComputedDamage = 1000 }, Vector2.right, default, false, true); if (i % 300 == 0) Console.WriteLine("hp " + stats.CurrentWillpower + " st " + stats.CurrentStamina + " p " + player.transform.position + " e " + enemy.transform.position + " timescale " + Time.timeScale); }
        Console.WriteLine("dead " + player.IsDead + " frame " + Time.frameCount);
        EngineLoop.Frames(300);
        Console.WriteLine(string.Join(" | ", Choices()));
        Console.WriteLine(Question());
    }

    /// <summary>
    /// A new game in the first slot: the village's Sudice line, then the chapter choice, where the
    /// choice at the index is picked.
    /// </summary>
    void NewGameInChapter(int choice)
    {
        SceneManager.LoadScene("boot");
        EngineLoop.Frames(360);
        Click("MainMenu(Clone)/Canvas/Content/Root/Play");
        EngineLoop.Frames(30);
        Click("SaveSlotsMenu(Clone)/Canvas/Cards/SaveSlotCard(Clone)");
        EngineLoop.Frames(100);
        Click("SaveSlotsMenu(Clone)/Canvas/Cards/StoryCard(Clone)");
        EngineLoop.Frames(400);
        Press("AButton");
        Pick(choice);
    }

    /// <summary>
    /// Goes past Sudice's question and picks a choice with its dialogue button, then lets the level
    /// that follows load.
    /// </summary>
    static void Pick(int choice)
    {
        Press("AButton");
        Press("Dialogue" + choice);
        EngineLoop.Frames(400);
    }

    static Entity Player => Globals.Instance.CurentGameState.GetPlayer(0).GetComponent<Entity>();

    static string Question() => GameObject.Find("DialogueManager/DialogueUI/main_panel/subtitle_panel/text").GetComponent<TMP_Text>().text;

    /// <summary>
    /// The texts of the Sudice choices on screen.
    /// </summary>
    static string[] Choices() =>
        Enumerable.Range(0, 4).Select(i => GameObject.Find(Sudice + "selection_" + i + "/frame/text"))
            .Where(text => text != null && text.activeInHierarchy).Select(text => text.GetComponent<TMP_Text>().text).ToArray();

    static void Click(string path)
    {
        Button button = GameObject.Find(path).GetComponent<Button>();
        Assert.True(button.isActiveAndEnabled, path + " is not on screen");
        button.onClick.Invoke();
    }

    /// <summary>
    /// Presses and releases a button, after the prompts' wait for input.
    /// </summary>
    static void Press(string action)
    {
        EngineLoop.Frames(60);
        ReInput.Press(action);
        EngineLoop.Frames(2);
        ReInput.Release(action);
        EngineLoop.Frames(2);
    }
}
