/*
 * Tests that drive the game's start the way the host runs it, with saves in their own folder. Each
 * test calls Start itself, after writing any slot files it needs. It then clicks menu buttons
 * found by their scene paths and advances the engine with EngineLoop.Frames so menus can open and
 * games can load. Finally it checks the visible texts, the game's state and the files written to
 * Saves; a Quit followed by Start shows what is read back from disk.
 */
using System.IO;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;

/// <summary>
/// The start as the host runs it: the first scene, GameLoader, the level of the current game and
/// the main menu over it, with the saves in a folder of their own.
/// </summary>
public class BootTests : HostedGame
{
    /// <summary>
    /// Scene-path prefixes of the instantiated menu canvases, which GameObject.Find resolves
    /// through the "(Clone)" object names.
    /// </summary>
    const string MainMenu = "MainMenu(Clone)/Canvas/";
    const string SaveSlots = "SaveSlotsMenu(Clone)/Canvas/";

    /// <summary>
    /// The game is not started here, so a test can fill Saves before Start reads it.
    /// </summary>
    public BootTests() : base(start: false)
    {
    }

    [Fact]
    public void StartShowsTheMainMenuOverTheCurrentGamesLevel()
    {
        Start();

        Assert.True(GameObject.Find(MainMenu + "Content/Root/Play").GetComponent<Button>().isActiveAndEnabled);
        Assert.True(GameObject.Find(MainMenu + "Content/Root/SaveSlots").GetComponent<Button>().isActiveAndEnabled);
        Assert.Single(Globals.Instance.CurentGameState.Players);
        // -1 means no slot is active yet, and nothing is written at start: global.dat does not
        // exist.
        Assert.Equal(-1, YagaGame.MetaData.GameSaves.ActiveSaveSlotIndex);
        Assert.False(File.Exists(Path.Combine(Saves, "global.dat")));
    }

    /// <summary>
    /// The host's screen line shows what the renderer would: not the loading hint faded out over
    /// the main menu, and the in-game camera's offset and the fade's alpha.
    /// </summary>
    [Fact]
    public void TheHostsScreenLeavesOutWhatIsFadedOutAndShowsTheCameraAndTheFade()
    {
        // The 360 frames give the loading screen time to fade before the screen line is printed.
        var log = RunHost("frames 360", "screen");

        Assert.Contains("button MainMenu(Clone)/Canvas/Content/Root/Play", log.ToString());
        Assert.DoesNotContain("LoadingScreen(Clone)/Hint", log.ToString());
        Assert.Contains("camera Globals/InGameCamera_shaker/InGameCamera: offset (0.00, 0.00)", log.ToString());
        Assert.Contains("fade: alpha 0.00", log.ToString());
        Assert.Contains("level bounds Center: (", log.ToString());
    }

    /// <summary>
    /// The main menu's Quit ends the start, as the engine's player does: no line after it runs.
    /// </summary>
    [Fact]
    public void TheMainMenusQuitEndsTheHost()
    {
        // Quit ends Main, so the "screen" line never runs and no menu button is printed.
        var log = RunHost("frames 360", "click " + MainMenu + "Content/Root/Quit", "screen");

        Assert.EndsWith("quit requested", log.ToString().TrimEnd());
        Assert.DoesNotContain("button " + MainMenu, log.ToString());
    }

    [Fact]
    public void NewGameIsWrittenToItsSlotAndListedOnTheNextStart()
    {
        Start();
        Assert.Equal("Start Game", Text(MainMenu + "Content/Root/Play"));
        Click(MainMenu + "Content/Root/Play");
        // Each wait lets the menu opened by the click appear before the next click needs its
        // button.
        EngineLoop.Frames(30);
        Click(SaveSlots + "Cards/SaveSlotCard(Clone)");
        EngineLoop.Frames(100);
        Click(SaveSlots + "Cards/StoryCard(Clone)");
        EngineLoop.Frames(400);

        // global.dat is the JSON of GlobalData, and its slot paths are relative to Saves.
        var global = JsonUtility.FromJson<GlobalData>(File.ReadAllText(Path.Combine(Saves, "global.dat")));
        Assert.Equal(0, global.ActiveSlotIndex);
        Assert.True(File.Exists(Path.Combine(Saves, global.SaveSlotSummaries[0].SavePath)));

        Quit();
        // Quit followed by Start reloads everything from disk, so the menu texts below come from
        // the written files.
        Start();
        Assert.Equal("Resume Game", Text(MainMenu + "Content/Root/Play"));
        Click(MainMenu + "Content/Root/SaveSlots");
        EngineLoop.Frames(30);

        Assert.Equal("Slot 1", Text(SaveSlots + "Cards/SaveSlotCard(Clone)/Slot"));
        Assert.Equal("The Smith of the Crossroads", Text(SaveSlots + "Cards/SaveSlotCard(Clone)/StoryName"));
        Assert.Equal("Now playing", Text(SaveSlots + "Cards/SaveSlotCard(Clone)/LastPlayed"));
        Assert.False(YagaGame.CurrentGame.WasMissingOrCorrupt);
        Assert.Equal("ivan_story", YagaGame.CurrentGame.Narrative.CurrentStoryId);
    }

    [Fact]
    public void UnreadableSlotStartsANewGameThatIsSavedOnlyOnceThePlayerIsTold()
    {
        // One slot, slot0.dat, holds text that is not JSON, and it is the active slot.
        WriteSlots(1, "not a saved game");
        Start();

        Assert.True(YagaGame.CurrentGame.WasMissingOrCorrupt);
        Assert.False(YagaGame.MetaData.GameSaves.GetCurrentGameSaveEnabled());
        // Saving is disabled until the player acknowledges the notification, so the unreadable
        // file is left as it was.
        YagaGame.SaveCurrentGameData();
        Assert.Equal("not a saved game", File.ReadAllText(Path.Combine(Saves, "slot0.dat")));

        // The OK button closes the notification and lets the new game overwrite slot0.dat.
        Click(MainMenu + "CorruptionNotification/OkPrompt/Button");

        var saved = JsonUtility.FromJson<GameSaveData>(File.ReadAllText(Path.Combine(Saves, "slot0.dat")));
        Assert.False(saved.wasMissingOrCorrupt);
        Assert.Null(GameObject.Find(MainMenu + "CorruptionNotification"));
        Assert.NotNull(GameObject.Find(MainMenu + "Content/Root/Play"));
    }

    [Fact]
    public void DeletingASlotRemovesItsFileAndKeepsTheActiveGame()
    {
        // There are two slots and slot1.dat is active (index 1); MenuLeft selects the first card,
        // slot0, which is then deleted.
        WriteSlots(2, "{}");
        Start();
        Click(MainMenu + "Content/Root/SaveSlots");
        EngineLoop.Frames(30);
        Press("MenuLeft");
        Click(SaveSlots + "Prompts/Delete/Button");
        Click(SaveSlots + "DeleteConfirmation/Yes/Button");
        EngineLoop.Frames(60);

        Assert.False(File.Exists(Path.Combine(Saves, "slot0.dat")));
        var global = JsonUtility.FromJson<GlobalData>(File.ReadAllText(Path.Combine(Saves, "global.dat")));
        Assert.Equal("slot1.dat", global.SaveSlotSummaries[0].SavePath);
        // The active game, slot1.dat, moves from index 1 to index 0 once slot0's summary is
        // removed.
        Assert.Equal(0, global.ActiveSlotIndex);
        Assert.Equal("Now playing", Text(SaveSlots + "Cards/SaveSlotCard(Clone)/LastPlayed"));
    }

    [Fact]
    public void ChangedOptionIsReadBackOnTheNextStart()
    {
        Start();
        Click(MainMenu + "Content/Root/HelpAndOptions");
        Click(MainMenu + "Content/HelpAndOptions/Options");
        EngineLoop.Frames(30);
        Click("OptionsMenu(Clone)/options_menu_canvas/background/Blood/Off");
        Click("OptionsMenu(Clone)/options_menu_canvas/background/bottom_bar/back_indicator/Button");

        Quit();
        Start();

        Assert.False(YagaGame.MetaData.Settings.IsBloodEnabled);
    }

    /// <summary>
    /// The host's Main run on the given lines; what it printed.
    /// </summary>
    StringWriter RunHost(params string[] lines)
    {
        // The script file lives in Saves, so each test's lines stay in that test's folder.
        string script = Path.Combine(Saves, "lines.txt");
        File.WriteAllLines(script, lines);
        var log = new StringWriter();
        TextWriter console = System.Console.Out;
        // Main writes to the console; the finally restores it even if Main throws, so later output
        // is not captured here.
        System.Console.SetOut(log);
        try { Program.Main(new[] { script }); }
        finally { System.Console.SetOut(console); }
        return log;
    }

    /// <summary>
    /// Slots slot0.dat, slot1.dat... with the given content; the last one is active.
    /// </summary>
    void WriteSlots(int count, string content)
    {
        // The last slot is the active one, e.g. count 2 gives ActiveSlotIndex 1.
        var global = new GlobalData { ActiveSlotIndex = count - 1 };
        for (int i = 0; i < count; i++)
        {
            global.SaveSlotSummaries.Add(new SaveSlotSummaryData { StoryId = "ivan_story", SavePath = "slot" + i + ".dat" });
            File.WriteAllText(Path.Combine(Saves, "slot" + i + ".dat"), content);
        }
        File.WriteAllText(Path.Combine(Saves, "global.dat"), JsonUtility.ToJson(global));
    }

    static void Click(string path)
    {
        Button button = GameObject.Find(path).GetComponent<Button>();
        // A hidden or disabled button fails the test with its path instead of being clicked.
        Assert.True(button.isActiveAndEnabled, path + " is not on screen");
        button.onClick.Invoke();
    }

    static void Press(string action)
    {
        // Holding the action for two frames and then waiting two more lets the game read both the
        // press and the release.
        ReInput.Press(action);
        EngineLoop.Frames(2);
        ReInput.Release(action);
        EngineLoop.Frames(2);
    }

    static string Text(string path) => GameObject.Find(path).GetComponent<TMP_Text>().text;
}
