/*
 * Drives the started game through the drunkard's conversation with simulated button presses and
 * stepped frames, checking the shown subtitle and the player's state after each step. The
 * constructor starts gameplay before each test. Press holds an action for two frames, then lets
 * twenty pass before Subtitle reads the first subtitle panel. One test picks the toast and checks
 * that coins, bread and reputation change only on the reply after it. The other goes through the
 * gift screen and checks that the HUD stays hidden until the conversation ends.
 */
using PixelCrushers.DialogueSystem;
using Rewired;
using UnityEngine;
using Xunit;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.behaviours.dialogue.actors;
using yaga.code.game.utils;
using Object = UnityEngine.Object;

/// <summary>
/// The drunkard of the first room (data/bundles/forest/quest_start) and his conversation
/// (data/dialogue/database), with the player of the game started as the host starts it.
/// </summary>
public class DialogueTests : HostedGame
{
    /// <summary>
    /// The base constructor has already run the game to the main menu; Play then starts gameplay so
    /// the player stands in the level.
    /// </summary>
    public DialogueTests() => Play();

    static void Press(string action)
    {
        ReInput.Press(action);
        EngineLoop.Frames(2);
        ReInput.Release(action);
        // The twenty frames after release let the dialogue UI advance before the next subtitle
        // read.
        EngineLoop.Frames(20);
    }

    static string Subtitle() => DialogueManager.instance.dialogueUI.conversationUIElements.subtitlePanels[0].subtitleText.text;

    [Fact]
    public void DrinkingToTheDrunkardsHealthGivesGoldBreadAndReputationThenHePassesOut()
    {
        Entity player = Player;
        var drunkard = Object.FindObjectOfType<DrunkardBehaviour>();
        var playerData = YagaGame.CurrentGame.Player;
        int gold = playerData.NrOfCoins;
        int bread = playerData.Inventory.GetItemCount("magic_bread");
        int righteous = playerData.Reputation.GetReputationData("righteous").Value;

        // The player steps up to him and presses the prompt.
        player.transform.position = drunkard.transform.position + new Vector3(1, 0, 0);
        EngineLoop.Frames(30);
        Press("Take");
        // Waits at most 60 frames for the conversation to start, then 60 more for its first line
        // to show.
        for (int i = 0; i < 60 && !DialogueManager.isConversationActive; i++) EngineLoop.Frames(1);
        EngineLoop.Frames(60);
        Assert.Equal("Hic... the whole forest spins, smith.", Subtitle());

        Press("AButton");
        Press("Dialogue1");
        Assert.Equal("Drink to my health, old man.", Subtitle());
        // Choosing the line gives nothing yet; the reward comes with the reply.
        Assert.Equal(gold, playerData.NrOfCoins);

        Press("AButton");
        Assert.StartsWith("Bless you, lad!", Subtitle());
        // With 10 coins before, the reply leaves 35.
        Assert.Equal(gold + 25, playerData.NrOfCoins);
        Assert.Equal(bread + 1, playerData.Inventory.GetItemCount("magic_bread"));
        Assert.Equal(righteous + 1, playerData.Reputation.GetReputationData("righteous").Value);

        Press("AButton");
        Assert.Equal("faint", drunkard.GetComponent<AnimationPlayback>().CurrentSkeleton.AnimationName);
        Assert.False(drunkard.transform.Find("dialogue").gameObject.activeSelf);

        Press("AButton");
        Assert.False(DialogueManager.isConversationActive);
    }

    /// <summary>
    /// The gift screen closing in the middle of his conversation leaves the HUD hidden; it shows
    /// when the conversation ends.
    /// </summary>
    [Fact]
    public void TheHudStaysHiddenAfterTheGiftScreenUntilTheConversationEnds()
    {
        GameObject hud = GameObject.Find("HUD").transform.Find("ivan_ui").gameObject;
        Player.transform.position = Object.FindObjectOfType<DrunkardBehaviour>().transform.position + new Vector3(1, 0, 0);
        EngineLoop.Frames(30);
        Press("Take");
        for (int i = 0; i < 60 && !DialogueManager.isConversationActive; i++) EngineLoop.Frames(1);
        EngineLoop.Frames(60);
        Press("AButton");
        Press("Dialogue2");
        Press("AButton");
        // Invokes the gift prompt's button directly instead of navigating to it.
        GameObject.Find("GiftMenu(Clone)/Canvas/GiftPrompt/Button").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        // Leaves 180 frames for the gift screen to close and the conversation to resume.
        EngineLoop.Frames(180);

        Assert.Equal("Bless you, smith! Hic...", Subtitle());
        Assert.False(hud.activeSelf);
        Press("AButton");
        Assert.False(DialogueManager.isConversationActive);
        Assert.True(hud.activeSelf);
    }
}
