using System.Linq;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using yaga.code.engine;
using yaga.code.game;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.scriptableobjects;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;
using Object = UnityEngine.Object;

/// <summary>
/// The story as the host plays it: a new game from the first menu, the Sudice dialogues answered
/// with the dialogue buttons, and the player killed by an enemy of the level.
/// </summary>
public class StoryTests : HostedGame
{
    const string Sudice = "DialogueManager/DialogueUI/main_panel/sudice_choices/";
    const string Cards = "CharmSelection/Canvas/Cards";

    [Fact]
    public void DeathOffersTheReviveWithTheMagicBreadOnlyWhileTheInventoryHoldsIt()
    {
        NewGame();
        Pick(0);
        YagaGame.CurrentGame.Player.Inventory.SetItemCount("magic_bread", 1);

        KillPlayer();
        Assert.Equal("You have fallen, smith. What now?", Question());
        Press("AButton");
        Assert.Equal(new[] { "1. Back to the crossroads", "2. Eat the magic bread" }, Choices());

        Pick(1);
        Assert.False(Player.IsDead);
        Assert.Equal(0, YagaGame.CurrentGame.Player.Inventory.GetItemCount("magic_bread"));

        KillPlayer();
        Press("AButton");
        Assert.Equal(new[] { "1. Back to the crossroads" }, Choices());
    }

    [Fact]
    public void ANewGameOffersTheChaptersAndTheCrossroadOnDeathEndsThePickedOneAndOffersTheNext()
    {
        NewGame();
        Assert.Equal(new[] { "1. The forest road", "2. The deep forest" }, Choices());
        Assert.Null(GameObject.Find("HUD/ivan_ui"));
        Pick(0);
        Assert.Equal("forest", YagaGame.CurrentGame.Narrative.CurrentActiveQuestState.CurrentChapterId);
        // A quest flag condition holds whatever the case of the value it asks for.
        var narrative = YagaGame.CurrentGame.Narrative;
        narrative.SetQuestFlag(narrative.CurrentActiveQuestState.QuestId, "road", "Taken");
        Assert.True(narrative.CheckQuestConditionValid(new QuestStateCondition { QuestId = narrative.CurrentActiveQuestState.QuestId, CheckFlag = true, FlagId = "road", FlagValue = "Taken" }));

        KillPlayer();
        Press("AButton");
        Pick(0);
        Assert.Equal("Where will the road take you now?", Question());
        Assert.Equal(ProgressState.Finished, YagaGame.CurrentGame.Narrative.CurrentActiveQuestState.CurrentChapterState);
        Press("AButton");
        Assert.Equal(new[] { "1. The deep forest" }, Choices());

        Pick(0);
        QuestState quest = YagaGame.CurrentGame.Narrative.CurrentActiveQuestState;
        Assert.Equal("deep_forest", quest.CurrentChapterId);
        Assert.Equal(ProgressState.InProgress, quest.CurrentChapterState);
        Assert.False(Player.IsDead);

        // The deep forest's charm: its enemies strike a quarter harder.
        var enemy = Object.Instantiate(Resources.Load<GameObject>("combat/vodyanoy"), Player.transform.position + new Vector3(0, 60, 0), Quaternion.identity);
        EngineLoop.Frames(2);
        Assert.Equal(10 * 1.25f, enemy.GetComponent<CharacterStats>()[Stat.Damage]);
    }

    /// <summary>
    /// A righteous deed is named on its notification and makes the righteous personality the
    /// dominant one, whose achievement global.dat keeps at once. Fallen in the ambush, the crossroad
    /// leads to the camp; with the XP bar full, Sudice sums up the road there and the perk cards
    /// drop, and the card picked is the player's perk; the HUD then shows as in the world.
    /// </summary>
    [Fact]
    public void TheCrossroadOnDeathInTheAmbushLandsInTheCampWhereAFullXPBarOffersThePerks()
    {
        NewGame();
        Pick(0);
        Globals.Instance.GameActions.ChangeReputation(Player, "righteous", 1);
        EngineLoop.Frames(2);
        Assert.Equal("Righteous", GameObject.Find("reputation_notification(Clone)/canvas/notification_frame/text").GetComponent<TMP_Text>().text);
        Assert.True(YagaGame.CurrentGame.Achievements.AchievementWasAwarded("achievement.personality_righteous"));
        Assert.Contains("achievement.personality_righteous", JsonUtility.FromJson<GlobalData>(System.IO.File.ReadAllText(System.IO.Path.Combine(Saves, "global.dat"))).AwardedAchievementIds);
        YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("ivan_is_during_ambush", "true");
        Player.GetComponent<CharacterStats>().AddXP(999f);

        KillPlayer();
        Press("AButton");
        Pick(0);
        Assert.Equal("crossroads_camp", YagaGame.CurrentGame.MapTransition.CurrentScene);
        Assert.Equal("Sudice weighs what the road has made of you.", Question().Trim());

        Press("AButton");
        EngineLoop.Frames(300);
        string[] cards = GameObject.Find(Cards).GetComponentsInChildren<UINavigationElementCharmCard>().Select(card => card.CharmDescription.text).ToArray();
        Assert.Equal(new[] { "Lucky Coin", "Quick Hands", "Thick Skin" }, cards.OrderBy(name => name));

        var stats = Player.GetComponent<CharacterStats>();
        var before = new[] { stats[Stat.AttackSpeed], stats[Stat.Resistance], stats[Stat.Fate] };
        Click(Cards + "/CharmCard(Clone)");
        EngineLoop.Frames(300);
        string perk = Assert.Single(YagaGame.CurrentGame.Player.Charms.GetPersonalCharmIds());
        Assert.Equal(cards[0], Resources.Load<PersonalCharmDefinition>("charms/" + perk).GetDisplayName());

        // The perk's buff is on the player and raises the stat that its card names.
        Assert.True(Player.GetComponent<yaga.code.game.buffs.BuffHolder>().HasBuff("buff_" + perk));
        int raised = System.Array.IndexOf(new[] { "perk_quick_hands", "perk_thick_skin", "perk_lucky_coin" }, perk);
        Assert.True(new[] { stats[Stat.AttackSpeed], stats[Stat.Resistance], stats[Stat.Fate] }[raised] > before[raised]);
        Assert.Equal(0f, YagaGame.CurrentGame.Player.XP);
        Assert.Null(GameObject.Find(Cards));
        Assert.True(GameObject.Find("HUD/ivan_ui").activeInHierarchy);
    }

    /// <summary>
    /// The forest road's chapter brings its rain: the weather's particles play in its level.
    /// </summary>
    [Fact]
    public void TheForestRoadsChapterBringsItsRain()
    {
        NewGame();
        ParticleSystem rain = Object.FindObjectOfType<WeatherSystem>().RainEffect.GetComponent<ParticleSystem>();
        Assert.False(rain.isPlaying);

        Pick(0);
        Assert.True(rain.isPlaying);
    }

    /// <summary>
    /// The first press during the intro shows its skip prompt and the second skips it; the
    /// achievement that the skip awards is kept for every slot in global.dat and the pause menu's
    /// achievements list it as awarded.
    /// </summary>
    [Fact]
    public void SkippingTheIntroAwardsAnAchievementKeptForEverySlotAndListedAsAwarded()
    {
        Click("MainMenu(Clone)/Canvas/Content/Root/Play");
        EngineLoop.Frames(30);
        Click("SaveSlotsMenu(Clone)/Canvas/Cards/SaveSlotCard(Clone)");
        EngineLoop.Frames(100);
        Click("SaveSlotsMenu(Clone)/Canvas/Cards/StoryCard(Clone)");
        EngineLoop.Frames(300);
        for (int i = 0; i < 2; i++)
        {
            ReInput.Press("AButton");
            EngineLoop.Frames(2);
            ReInput.Release("AButton");
            EngineLoop.Frames(10);
        }
        Assert.True(YagaGame.CurrentGame.Achievements.AchievementWasAwarded("achievement.no_time_to_read"));
        Press("AButton");
        Press("AButton");
        Press("AButton");
        Pick(0);

        var global = JsonUtility.FromJson<GlobalData>(System.IO.File.ReadAllText(System.IO.Path.Combine(Saves, "global.dat")));
        Assert.Contains("achievement.no_time_to_read", global.AwardedAchievementIds);
        Press("Menu");
        EngineLoop.Frames(20);
        Click("PauseMenu(Clone)/Canvas/Root/Achievements");
        EngineLoop.Frames(30);
        UIAchievementCell cell = Object.FindObjectsOfType<UIAchievementCell>().Single(c => c.Name.text == "No time to read");
        Assert.True(cell.FinishedCheckmark.activeSelf);
    }

    /// <summary>
    /// The road on from the start clearing ends the deep forest, and the old oak, which follows it,
    /// is the tale's last chapter: the tapestry's conversation plays the end cutscene, which leaves
    /// the player at the tapestry, and Sudice's last words award the tale's end; the end screen
    /// follows, with its credits, and its Back leads to the main menu, which the endgame chapter
    /// moves aside.
    /// </summary>
    [Fact]
    public void TheTapestryOfTheLastChapterEndsTheTaleWithTheEndScreenAndItsCredits()
    {
        const string EndGame = "EndGameMenu(Clone)/Canvas/BottomBar/";
        NewGame();
        Pick(1);
        Walk("Move Horizontally", 70);
        Walk("Move Vertically", 70);
        Press("Take");
        Assert.Equal(ProgressState.Finished, YagaGame.CurrentGame.Narrative.CurrentActiveQuestState.CurrentChapterState);
        Press("AButton");
        Assert.Equal(new[] { "1. The old oak" }, Choices());
        Pick(0);
        Walk("Move Vertically", 80);
        Press("Take");
        Press("AButton");
        Press("AButton");
        EngineLoop.Frames(400);
        Assert.Equal(GameObject.Find("spawn_endgame_tapestry").transform.position, Player.transform.position);
        Assert.Equal("Your road is woven to its end, smith. Rest now.", Question());

        Press("AButton");
        Assert.Null(GameObject.Find(EndGame));
        Press("AButton");
        Click(EndGame + "CreditsPrompt/Button");
        EngineLoop.Frames(20);
        Click("CreditsMenu(Clone)/credits_menu_canvas/tooltips/prompt_back/Button");
        EngineLoop.Frames(20);
        Click(EndGame + "BackPrompt/Button");
        EngineLoop.Frames(20);

        Assert.Equal("endgame", YagaGame.CurrentGame.Narrative.CurrentActiveQuestState.CurrentChapterId);
        Assert.True(YagaGame.CurrentGame.Achievements.AchievementWasAwarded("achievement.endgame"));
        Assert.Equal(-260f, GameObject.Find("MainMenu(Clone)/Canvas/Content").GetComponent<RectTransform>().anchoredPosition.x);
    }

    /// <summary>
    /// A new game in the first slot from the main menu, played on past the village's Sudice line
    /// to the choices of the chapter to go to.
    /// </summary>
    internal static void NewGame()
    {
        Click("MainMenu(Clone)/Canvas/Content/Root/Play");
        EngineLoop.Frames(30);
        Click("SaveSlotsMenu(Clone)/Canvas/Cards/SaveSlotCard(Clone)");
        EngineLoop.Frames(100);
        Click("SaveSlotsMenu(Clone)/Canvas/Cards/StoryCard(Clone)");
        EngineLoop.Frames(800);
        Press("AButton");
        Press("AButton");
    }

    /// <summary>
    /// Picks a Sudice choice with its dialogue button, then lets the level that follows load.
    /// </summary>
    internal static void Pick(int choice)
    {
        Press("Dialogue" + choice);
        EngineLoop.Frames(400);
    }

    /// <summary>
    /// An enemy brought in beside the player strikes until the player has fallen.
    /// </summary>
    static void KillPlayer()
    {
        Entity player = Player;
        var enemy = Object.Instantiate(Resources.Load<GameObject>("combat/vodyanoy"), player.transform.position + Vector3.right, Quaternion.identity).GetComponent<Entity>();
        for (int i = 0; i < 10 && !player.IsDead; i++)
        {
            CombatRules.ResolveAttackDamage(enemy, player, new AttackValues { ComputedDamage = 1000 }, Vector2.right, default, false, true);
            EngineLoop.Frames(60);
        }
        EngineLoop.Frames(300);
    }

    static void Walk(string axis, int frames)
    {
        ReInput.SetAxis(axis, 1f);
        EngineLoop.Frames(frames);
        ReInput.SetAxis(axis, 0f);
    }

    static string Question() => GameObject.Find("DialogueManager/DialogueUI/main_panel/subtitle_panel/text").GetComponent<TMP_Text>().text;

    /// <summary>
    /// The Sudice choices on screen, each without the line that shows while it is selected.
    /// </summary>
    static string[] Choices() =>
        Enumerable.Range(0, 4).Select(i => GameObject.Find(Sudice + "selection_" + i + "/frame/text"))
            .Where(text => text != null && text.activeInHierarchy).Select(text => text.GetComponent<TMP_Text>().text.Split('\n')[0].Trim()).ToArray();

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
