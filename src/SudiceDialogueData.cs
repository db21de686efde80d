/*
 * Builds dialogue requests. Each factory fills a SudiceDialogueData as either a plain conversation
 * or a choice prompt, sets whether it may be cancelled, and for choices attaches a typed payload
 * object to each option, so the code handling the answer can tell choices apart by payload type.
 */
using System.Collections.Generic;
using yaga.code.game.ui.messagesystem.objects;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.scriptable_objects.narrative;
using yaga.code.game.scriptableobjects;
using yaga.code.game.utils;

public struct SudiceDialogueData
{
    public SudiceDialogType DialogueType;
    public string ConversationId;
    public SudiceDialogueChoiceSet SudiceChoiceSet; // only used if DialogueType is choice
    public bool canCancel;
    
    /// <summary>
    /// Plain conversation by id; the player may cancel it.
    /// </summary>
    public static SudiceDialogueData FromConversation(string conversationId)
    {
        var data = new SudiceDialogueData
        {
            DialogueType = SudiceDialogType.Dialogue,
            ConversationId = conversationId,
            
            canCancel = true
        };
        
        return data;
    }

    /// <summary>
    /// Fixed personality conversation that cannot be cancelled.
    /// </summary>
    public static SudiceDialogueData DoPersonalitySummary()
    {
        var data = new SudiceDialogueData
        {
            DialogueType = SudiceDialogType.Dialogue,
            
            ConversationId = "Sudice/Personality",
            
            canCancel = false
        };
        
        return data;
    }
    
    /// <summary>
    /// Picks one mod set at random from the chapter and offers the mods returned by RandomTopX(3),
    /// each tagged with the chapter and the mod.
    /// </summary>
    public static SudiceDialogueData ModsSelect(ChapterDefinition chapter, bool AddYagaToOverlay = true)
    {
        var data = new SudiceDialogueData
        {
            DialogueType = SudiceDialogType.Choice,
            canCancel = true
        };

        ChapterModChoiceSet set = chapter.Mods.RandomElement(Random.Range);
        // With no set, the data is still of Choice type, but its choice set is left at default, so
        // QuestionId and Choices are null.
        if (set == null)
        {
            return data;
        }

        // The question id comes from the chosen set, not from the chapter.
        List<ChapterMod> rndList = set.Mods.RandomTopX(3);
        data.SudiceChoiceSet = new SudiceDialogueChoiceSet(set.YagaQuestionId);

        
        foreach (ChapterMod mod in rndList)
        {
            data.SudiceChoiceSet.AddChoice(mod.GetPreviewText(), new ChapterModsChoiceData() {GoToChapter = chapter, SelectedMod = mod});
        }

        return data;
    }
    
    /// <summary>
    /// Offers each non-null chapter as a choice under the given question; null entries are skipped,
    /// so an all-null list yields an empty choice list.
    /// </summary>
    public static SudiceDialogueData ChapterSelect(string yagaQuestionId, List<ChapterDefinition> choices, bool AddYagaToOverlay = true)
    {
        var data = new SudiceDialogueData
        {
            DialogueType = SudiceDialogType.Choice,
            canCancel = true,
            SudiceChoiceSet = new SudiceDialogueChoiceSet(yagaQuestionId)
        };

        foreach (var choice in choices)
        {
            if (choice == null)
            {
                continue;
            }
            data.SudiceChoiceSet.AddChoice(choice.GetPreviewText(), new ChapterSelectData() {GoToChapter = choice});
        }

        return data;
    }

    /// <summary>
    /// Death prompt cannot be cancelled; every option carries the same player entity alongside its
    /// own option data.
    /// </summary>
    public static SudiceDialogueData Death(List<DeathOptionSubtypeData> deathOptions, Entity playerEntity, bool AddYagaToOverlay = true)
    {
        var data = new SudiceDialogueData
        {
            DialogueType = SudiceDialogType.Choice,
            canCancel = false
        };
        data.SudiceChoiceSet = new SudiceDialogueChoiceSet("Dialogue.YagaDeathSpeech");
        foreach (var deathOption in deathOptions)
        {
            data.SudiceChoiceSet.AddChoice(deathOption.GetPreviewText(), new DeathChoiceData() {PlayerEntity = playerEntity, Choice = deathOption});
        }

        return data;
    }
    
    /// <summary>
    /// Charm prompt cannot be cancelled and uses each perk's Id as its display text, not preview
    /// text.
    /// </summary>
    public static SudiceDialogueData PersonalityPerkSelect()
    {
        var data = new SudiceDialogueData
        {
            DialogueType = SudiceDialogType.Choice,
            canCancel = false
        };
        data.SudiceChoiceSet = new SudiceDialogueChoiceSet("Dialogue.YagaCharmSelection");

        // Reads the perk list from the current game's personality tracker, so a game must already
        // be running.
        List<PersonalCharmDefinition> perks = YagaGame.CurrentGame.PersonalityTracker.GetPersonalityPerksList();  
        foreach (var personalityPerk in perks)
        {
            data.SudiceChoiceSet.AddChoice(personalityPerk.Id, new PerkChoiceData() {Choice = personalityPerk});
        }

        return data;
    }
}
