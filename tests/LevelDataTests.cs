using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using yaga.code.engine;
using yaga.code.game;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;
using Object = UnityEngine.Object;

/// <summary>
/// What the level's data gives the play, in the game started as the host starts it: the prompts'
/// icons, the level's music, a run's footsteps, the HUD's counters and icons, the quests.
/// </summary>
public class LevelDataTests : HostedGame
{
    public LevelDataTests() : base(start: false)
    {
    }

    /// <summary>
    /// The lines that the game logs while the action runs.
    /// </summary>
    internal static List<string> Logged(Action action)
    {
        var log = new List<string>();
        Action<string> output = Debug.Output;
        Debug.Output = log.Add;
        try { action(); }
        finally { Debug.Output = output; }
        return log;
    }

    [Fact]
    public void ThePromptsShowTheIconsOfTheirKeys()
    {
        List<string> log = Logged(Start);

        Assert.DoesNotContain(log, line => line.Contains("Prompt asset missing"));
        Image icon = GameObject.Find("MainMenu(Clone)/Canvas/BackPrompt/Icon").GetComponent<Image>();
        Assert.True(icon.isActiveAndEnabled);
        Assert.Equal("keyboard_bbutton", icon.sprite.name);
    }

    [Fact]
    public void TheLevelsMusicStartsWithTheLevelAndARunLogsItsFootsteps()
    {
        Assert.Contains("fmod: start event:/music/forest", Logged(Start));
        Play();

        Assert.DoesNotContain("fmod: start event:/ivan/ivan_footstep", Logged(() => EngineLoop.Frames(60)));
        List<string> run = Logged(() => WorldTests.WalkTo(3f, 0f));
        Assert.True(run.Count(line => line == "fmod: start event:/ivan/ivan_footstep") >= 2);
    }

    /// <summary>
    /// Ivan's sounds are named after the animations that start them: a dodge, a death by a blow and
    /// the revive log theirs.
    /// </summary>
    [Fact]
    public void TheDodgeTheDeathAndTheReviveLogTheirSounds()
    {
        Start();
        Play();
        var enemy = Object.Instantiate(Resources.Load<GameObject>("combat/vodyanoy"), Player.transform.position + new Vector3(0, 60, 0), Quaternion.identity).GetComponent<Entity>();

        List<string> log = Logged(() =>
        {
            WorldTests.Press("Dodge", 60);
            for (int i = 0; i < 10 && !Player.IsDead; i++)
            {
                CombatRules.ResolveAttackDamage(enemy, Player, new AttackValues { ComputedDamage = 1000 }, Vector2.right, default, false, true);
                EngineLoop.Frames(60);
            }
            Player.GetComponent<CharacterState>().Revive();
            EngineLoop.Frames(60);
        });
        Assert.Contains("fmod: start event:/ivan/ivan_dodge", log);
        Assert.Contains("fmod: start event:/ivan/ivan_death", log);
        Assert.Contains("fmod: start event:/ivan/ivan_revive", log);
    }

    [Fact]
    public void TheHUDCountsTheBodyPartsAndItsMinimapHoldsTheVendorsIcon()
    {
        Start();
        Play();

        Globals.Instance.GameActions.ChangeBodyParts(Player, 5);
        EngineLoop.Frames(60);
        Assert.Equal("5", GameObject.Find("HUD/body_parts/count").GetComponent<Text>().text);
        Assert.Contains(Object.FindObjectsOfType<TMPro.TMP_Text>(), text => text.text == "+5 body parts");

        Transform icons = GameObject.Find("HUD/ivan_ui/minimap/root/icons").transform;
        Assert.True(EngineLoop.FramesUntil(() => icons.childCount == 1, 600));
        Assert.Same(GameObject.Find("map/quests/quest_start(Clone)/clearing/Vendor").GetComponent<MinimapIconMarker>(), icons.GetChild(0).GetComponent<MinimapIconInstance>().source);
    }
}

public class QuestMenuTests : MenuGame
{
    /// <summary>
    /// The main quest is listed with its name and summary; the apple of strength, held when the
    /// player is placed at a level's start, adds its quest.
    /// </summary>
    [Fact]
    public void TheQuestsListTheMainQuestAndTheApplesQuestOnceTheAppleIsHeld()
    {
        Menus.Inventory.AddItem("objective_apple_of_strength");
        YagaGame.CurrentGame.Player.RestorePlayerData(Player);

        Menus.Press("CharacterScreen");
        Menus.Click("CharacterMenu(Clone)/Canvas/Tabs/Quests");
        var cells = Menus.Cells<UINavigationElementQuest>("CharacterMenu(Clone)/Canvas/Quests/Scroll/Content");
        Assert.Equal(new[] { "The smith's road", "The apple of strength" }, cells.Select(cell => cell.DisplayedText.text));
        Assert.Equal("Sudice shows Ivan the roads; the smith follows them where they lead.", cells[0].DisplayedSecondaryText.text);
        Assert.Equal("In progress", cells[1].QuestState.text);
    }
}
