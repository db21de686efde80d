using PixelCrushers.DialogueSystem;
using Rewired;
using UnityEngine;
using Xunit;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;
using Object = UnityEngine.Object;

/// <summary>
/// The drunkard's conversation (data/dialogue/database, data/npcs/drunkard) with the player of
/// the game started as the host starts it.
/// </summary>
public class DialogueTests : IClassFixture<CombatGame>
{
    readonly CombatGame game;

    public DialogueTests(CombatGame game) => this.game = game;

    static void Press(string action)
    {
        ReInput.Press(action);
        EngineLoop.Frames(2);
        ReInput.Release(action);
        EngineLoop.Frames(20);
    }

    static string Subtitle() => DialogueManager.instance.dialogueUI.conversationUIElements.subtitlePanels[0].subtitleText.text;

    [Fact]
    public void TalkingToTheDrunkardAndDrinkingToHisHealthGivesGoldBreadAndReputationThenHePassesOut()
    {
        Entity player = game.Player;
        GameObject npc = Object.Instantiate(Resources.Load<GameObject>("npcs/drunkard"), player.transform.position + new Vector3(2, 0, 0), Quaternion.identity);
        var playerData = YagaGame.CurrentGame.Player;
        int gold = playerData.NrOfCoins;
        int bread = playerData.Inventory.GetItemCount("magic_bread");
        int righteous = playerData.Reputation.GetReputationData("righteous").Value;

        // What the interaction prompt posts when the player presses it by the drunkard.
        npc.transform.Find("dialogue_encounter").GetComponent<Entity>().PostSelfEvent(101u, new InteractedWithEventArgs { SourceEntity = player });
        for (int i = 0; i < 60 && !DialogueManager.isConversationActive; i++) EngineLoop.Frames(1);
        EngineLoop.Frames(60);
        Assert.Equal("Smith! Spare a moment for a thirsty old man?", Subtitle());

        Press("AButton");
        Press("Dialogue0");
        Assert.Equal("Drink to my health, old man.", Subtitle());
        Assert.Equal(gold, playerData.NrOfCoins);

        Press("AButton");
        Assert.StartsWith("Bless you, lad!", Subtitle());
        Assert.Equal(gold + 25, playerData.NrOfCoins);
        Assert.Equal(bread + 1, playerData.Inventory.GetItemCount("magic_bread"));
        Assert.Equal(righteous + 1, playerData.Reputation.GetReputationData("righteous").Value);

        Press("AButton");
        Assert.Equal("faint", npc.GetComponent<AnimationPlayback>().CurrentSkeleton.AnimationName);
        Assert.False(npc.transform.Find("dialogue_encounter").gameObject.activeSelf);

        Press("AButton");
        Assert.False(DialogueManager.isConversationActive);

        Object.DestroyImmediate(npc);
    }
}
