/*
 * Runs the story flow of a game session: it picks the active story from save data, starts a
 * chapter or the crossroads camp, ends chapters, offers next-chapter choices and handles player
 * death. Update passes the persistent chapter-transition and player-death events from the global
 * event bus to callbacks that Awake caches. Most steps open a dialogue through the game director,
 * and the player's pick is handled in a callback that usually ends in a map transition plus
 * LoadNextLevel or in StartGameplay. Chapter progress lives in the game's narrative state, and
 * CurrentStory maps its quest and chapter ids to chapter definitions, so it must be set before
 * most other members run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game;
using yaga.code.game.behaviours;
using yaga.code.game.scriptable_objects.narrative;
using yaga.code.game.user_data;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;
using yaga.code.game.combat;
using yaga.code.game.scriptableobjects;
using Debug = UnityEngine.Debug;

/// <summary>
/// Keeps the resolved story and the player entity that the death-dialogue callbacks need between
/// one call and the next.
/// </summary>
public class StoryManager : MonoBehaviour
{
    /// <summary>
    /// Identifies this manager to ProcessPersistentEvents for both event ids handled in Update.
    /// </summary>
    private const string UniqueName = "StoryManager";

    /// <summary>
    /// LoadFromSaveSlot sets this to the story whose Id matches the saved story id; if none matches
    /// and it is still null, it takes the first entry of AvailableStories.
    /// </summary>
    public StoryData CurrentStory;
    /// <summary>
    /// LoadFromSaveSlot searches this by Id and falls back to index 0, so it needs at least one
    /// entry.
    /// </summary>
    public StoryData[] AvailableStories;

    /// <summary>
    /// Stored in OnPlayerDeath and read by SudiceDialogue_OnDeathSelected to remove items, spawn
    /// the savior at its position and clear blessings; a charm selection also reassigns it.
    /// </summary>
    Entity playerEntity;

    /// <summary>
    /// Created once in Awake and reused each frame, so Update does not build new delegates from the
    /// method groups on every call.
    /// </summary>
    private YagaBusSystem.FrameEventCallback OnChapterTransition_cb;
    private YagaBusSystem.FrameEventCallback OnPlayerDeath_cb;

    void Awake()
    {
        OnChapterTransition_cb = OnChapterTransition;
        OnPlayerDeath_cb = OnPlayerDeath;
    }

    private void Update()
    {
        // Event processing is skipped in any frame where Globals.Instance is not available.
        if (Globals.Instance)
        {
            // OnChapterTransition and OnPlayerDeath run from here, inside Update, whenever the bus
            // has a pending event of that kind.
            Globals.Instance.Events.ProcessPersistentEvents((uint)GameEventsList.ChapterTransition, UniqueName, OnChapterTransition_cb);
            Globals.Instance.Events.ProcessPersistentEvents((uint)GameEventsList.PlayerDeath, UniqueName, OnPlayerDeath_cb);
        }
    }

    /// <summary>
    /// Returns at most three death options with the crossroad option always first. Revive subtypes
    /// follow in ascending priority: a magic-item subtype is added only if the inventory holds at
    /// least one of its item, and a world-flag subtype only if the flag has the required value.
    /// Example: crossroad, then a held item, then a matching flag makes three, and every later
    /// subtype and type is skipped.
    /// </summary>
    private List<DeathOptionSubtypeData> GetDeathOptions(Entity entity)
    {
        List<DeathOptionSubtypeData> options = new List<DeathOptionSubtypeData>();

        // Sorts the shared global option list in place, ascending by Priority, so lower values are
        // checked first and the new order stays on the shared data.
        Globals.Instance.DeathOptionsData.DeathOptions.Sort((x, y) => { return x.Priority.CompareTo(y.Priority); });

        // Crossroad option is always unlocked
        DeathOptionSubtypeData crossroadOption = new DeathOptionSubtypeData();
        crossroadOption.DeathOptionSubtype = DeathOptionSubtype.CrossroadDeathOption;
        crossroadOption.DeathOptionTextsKey = "DeathOption.Crossroad";
        options.Add(crossroadOption);

        foreach (DeathOptionTypeData deathOption in Globals.Instance.DeathOptionsData.DeathOptions)
        {
            // Checked before each type, so once three options exist no further types are looked
            // at.
            if (options.Count == 3)
            {
                break;
            }

            switch (deathOption.DeathOptionType)
            {
                case DeathOptionType.Revive:
                    // The subtype list is also sorted in place, ascending by Priority.
                    deathOption.DeathSubtypesOptions.Sort((x, y) => { return x.Priority.CompareTo(y.Priority); });

                    foreach (DeathOptionSubtypeData reviveOption in deathOption.DeathSubtypesOptions)
                    {
                        if (reviveOption.DeathOptionSubtype == DeathOptionSubtype.MagicItemOption)
                        {
                            if (YagaGame.CurrentGame.Player.Inventory.GetItemCount(reviveOption.MagicItemID) > 0)
                            {
                                options.Add(reviveOption);
                            }

                            // This break leaves only the subtype loop; the count check at the top
                            // of the next type stops the outer loop.
                            if (options.Count == 3)
                            {
                                break;
                            }
                        }
                        else if (reviveOption.DeathOptionSubtype == DeathOptionSubtype.WorldFlagOption)
                        {
                            if (YagaGame.CurrentGame.WorldFlags.FlagHasState(reviveOption.FlagID, reviveOption.FlagRequiredValue))
                            {
                                options.Add(reviveOption);
                            }

                            if (options.Count == 3)
                            {
                                break;
                            }
                        }
                    }
                    break;
                // Objective types add nothing to the list.
                case DeathOptionType.Objective:
                    break;
            }
        }

        return options;
    }

    /// <summary>
    /// Resolves the active story from the saved id, sets up the main quest if there is no resume
    /// data, then prepares the map transition for the current chapter's static scene or for the
    /// crossroads camp. It does not load the level; PrepareGameplayStart later branches on the
    /// scene name set here.
    /// </summary>
    public void LoadFromSaveSlot()
    {
        string storyId = YagaGame.CurrentGame.Narrative.CurrentStoryId;

        // The loop has no break, so if several stories share the saved Id, the last one wins.
        foreach (StoryData story in AvailableStories)
        {
            if (story.Id == storyId)
            {
                CurrentStory = story;
            }
        }

        // The fallback applies only while CurrentStory is null, so a story already assigned to the
        // field is kept when no Id matches.
        if (CurrentStory == null)
        {
            CurrentStory = AvailableStories[0];
        }

        // quests not initialized, validate StartingQuest and StartingChapter
        if (!YagaGame.CurrentGame.Narrative.ResumeDataAvailable())
        {
            // Seeds the main quest with its initial chapter and icon, so GetCurrentChapter has a
            // quest state to resolve below.
            YagaGame.CurrentGame.Narrative.InitMainStory(CurrentStory.MainQuest.Id, CurrentStory.MainQuest.GetInitialChapterId(), CurrentStory.MainQuest.GetIconId());
        }

        var chapter = GetCurrentChapter();
        if (chapter == null)
        {
            // oops, chapter is null, possibly player restarted_game mid conversation. place at village
            QuestState mainQuestState = YagaGame.CurrentGame.Narrative.MainQuestState;
            // Looks up the main quest's chapter with id "village", then MoveToChapter records it
            // as the active in-progress chapter and saves.
            chapter = CurrentStory.GetChapter(mainQuestState.QuestId, "village");
            MoveToChapter(chapter);
        }

        // A static-scene chapter is set up as a new level directly; any other chapter starts in
        // the crossroads camp at "LevelStart".
        if (chapter.IsStaticScene)
        {
            YagaGame.CurrentGame.MapTransition.SetupAsNewLevel(chapter, null, true);
        }
        else
        {
            YagaGame.CurrentGame.MapTransition.SetupAsNewScene("crossroads_camp", "LevelStart");
        }
    }

    bool IsCurrentSceneCrossroads()
    {
        return YagaGame.CurrentGame.MapTransition.CurrentScene == "crossroads_camp";
    }

    /// <summary>
    /// Picks the start routine by scene name: the camp runs StartCrossroads, and any other scene is
    /// treated as the current chapter's level.
    /// </summary>
    public void PrepareGameplayStart()
    {
        if (IsCurrentSceneCrossroads())
        {
            StartCrossroads();
        }
        else
        {
            StartLoadedChapter(GetCurrentChapter());
        }
    }

    /// <summary>
    /// Does nothing when no current chapter resolves. If endChapter is true, the chapter is marked
    /// ended in the narrative state before any end dialogue plays. With an end conversation,
    /// endAction is passed as the dialogue's callback tag and HandleChapterEnd runs after the
    /// dialogue; without one it runs at once.
    /// </summary>
    public void DoChapterEnd(bool endChapter, ChapterEndOptions endAction)
    {   
        ChapterDefinition currentChapter = GetCurrentChapter();
        if (!currentChapter)
        {
            return;
        }

        if (endChapter)
        {
            YagaGame.CurrentGame.Narrative.ActiveChapterEnd();
        }

        if (currentChapter && currentChapter.HasSudiceEndConversation)
        {
            YagaGame.Director.DoSudiceDialogue(SudiceDialogueData.FromConversation(currentChapter.ChapterEndConversation), SudiceDialogue_AfterChapterEndDialogue, endAction);
        }
        else
        {
            this.HandleChapterEnd(endAction);
        }   
    }

    /// <summary>
    /// Handles the persistent ChapterTransition event, whose args must be
    /// ChapterTransitionEventArgs. Unlike DoChapterEnd, it does not mark the chapter ended, and the
    /// end conversation plays only when the event asks for it.
    /// </summary>
    void OnChapterTransition(YagaEventArgs args)
    {
        var chapterTransitionArgs = args as ChapterTransitionEventArgs;

        var currentChapter = GetCurrentChapter();
        if (chapterTransitionArgs.ShowEndConversation && currentChapter && currentChapter.HasSudiceEndConversation)
        {
            YagaGame.Director.DoSudiceDialogue(
                SudiceDialogueData.FromConversation(currentChapter.ChapterEndConversation),
                SudiceDialogue_AfterChapterEndDialogue,
                chapterTransitionArgs.NextAction);
        }
        else
        {
            this.HandleChapterEnd(chapterTransitionArgs.NextAction);
        }
    }

    /// <summary>
    /// callbackTag carries the ChapterEndOptions value given to DoSudiceDialogue; a null tag means
    /// GoToCrossroads. Unboxing needs the tag to be a boxed ChapterEndOptions, or the cast throws
    /// InvalidCastException.
    /// </summary>
    private void SudiceDialogue_AfterChapterEndDialogue(SudiceDialogueResults results, object callbackTag)
    {
        ChapterEndOptions nextAction = ChapterEndOptions.GoToCrossroads;
        if (callbackTag != null)
        {
            nextAction = (ChapterEndOptions)callbackTag;
        }

        this.HandleChapterEnd(nextAction);
    }

    /// <summary>
    /// A value outside these four cases does nothing.
    /// </summary>
    public void HandleChapterEnd(ChapterEndOptions action)
    {
        switch (action)
        {
            case ChapterEndOptions.ShowChapterSelection:
                this.GoToChapterSelection();
                break;

            case ChapterEndOptions.GoToCrossroads:
                this.GoToCrossroads();
                break;

            case ChapterEndOptions.AutoAdvance:
                this.AdvanceMainChapter();
                break;

            case ChapterEndOptions.GoToVillage:
                this.GoToVillage();
                break;
        }
    }

    /// <summary>
    /// Appends, in their original order, the candidates whose required and forbidden flags pass
    /// narrative validation for questId; a null list on either side adds nothing.
    /// </summary>
    private void EvaluateAndAddChapters(string questId, List<ChapterDefinition> candidateChapters, List<ChapterDefinition> destinationList)
    {
        if (candidateChapters == null)
        {
            return;
        }
        if (destinationList == null)
        {
            return;
        }

        foreach (var chapter in candidateChapters)
        {
            if (YagaGame.CurrentGame.Narrative.ValidateQuestFlagsList(questId, chapter.RequiredFlags, chapter.ForbiddenFlags))
            {
                destinationList.Add(chapter);
            }
        }
    }

    /// <summary>
    /// Builds chapter choices and opens the chapter-select dialogue. First come the follow-up
    /// chapters of the last finished main chapter that pass flag validation; this step is not
    /// capped. Random secondary-quest chapters and then random challenge chapters fill any slots
    /// left up to three. The last finished main chapter can turn off either source and can supply
    /// the end question id.
    /// </summary>
    private void GoToChapterSelection()
    {
        int maxChaptersInSelector = 3;

        List<ChapterDefinition> chapList = new List<ChapterDefinition>();

        bool considerSecondaries = true;
        bool considerChallenges = true;
        // Default question id, used when there is no main quest state or the last finished main
        // chapter has no end question.
        string endQuestion = "quests.main.defaults.endquestion";

        QuestState mainQuestState = YagaGame.CurrentGame.Narrative.MainQuestState;
        if (mainQuestState != null)
        {
            // GetMainStoryLastFinishedChapter falls back to the main quest's starting chapter when
            // the lookup fails.
            ChapterDefinition chapter = GetMainStoryLastFinishedChapter(mainQuestState);
            if (chapter != null)
            {
                this.EvaluateAndAddChapters(chapter.ParentQuest.Id, chapter.NextChapters, chapList);

                considerSecondaries = !chapter.IgnoreSecondaries;
                considerChallenges = !chapter.IgnoreChallenges;

                if (chapter.HasEndQuestion)
                {
                    endQuestion = chapter.EndQuestionId;
                }
            }
        }

        if (considerSecondaries)
        {
            // check secondary quests the player started or reached
            List<ChapterDefinition> candidateChapters = new List<ChapterDefinition>();

            ReadOnlyCollection<QuestState> activeQuests = YagaGame.CurrentGame.Narrative.GetActiveQuests();
            foreach (QuestState questState in activeQuests)
            {
                if (questState == null)
                {
                    continue;
                }

                if (questState.QuestId == CurrentStory.MainQuest.Id)
                {
                    // skip Main Quest, we don't show it in chapter selection
                    continue;
                }

                // Only quests in the InProgress state go on to the block below; any other state
                // adds nothing.
                if (questState.CurrentQuestState == ProgressState.Finished || questState.CurrentQuestState == ProgressState.Uninitialized)
                {
                    continue;
                }

                QuestDefinition quest = this.CurrentStory.GetQuest(questState.QuestId);
                if (quest == null)
                {
                    Debug.LogWarning("There's a quest that has a questState but no actual quest object: " + questState.QuestId);
                    continue;
                }

                // Quest is still ongoing, but player never establish current chapter
                if (questState.CurrentQuestState == ProgressState.InProgress)
                {
                    // If a quest has started but has no current chapter id, its StartingChapter is
                    // offered when there is one.
                    if (string.IsNullOrEmpty(questState.CurrentChapterId))
                    {
                        if (quest.StartingChapter != null)
                        {
                            candidateChapters.Add(quest.StartingChapter);
                        }
                        continue;
                    }

                    // if InProgress, the current chapter is pending to be completed by player or a yarn command
                    ChapterDefinition currentChapter = this.CurrentStory.GetChapter(questState.QuestId, questState.CurrentChapterId);
                    if (currentChapter == null)
                    {
                        continue;
                    }

                    // player is working on it, present it if there's no requirements
                    if (questState.CurrentChapterState == ProgressState.InProgress)
                    {
                        // The current chapter is added here without flag validation.
                        candidateChapters.Add(currentChapter);
                    }

                    // present nested chapters where the previous (current) chapter is a requirement, if there's any
                    if (questState.CurrentChapterState == ProgressState.Finished)
                    {
                        // Once the current chapter is finished, its next chapters are offered if
                        // they pass flag validation for the quest that owns them.
                        this.EvaluateAndAddChapters(currentChapter.ParentQuest.Id, currentChapter.NextChapters, candidateChapters);
                    }

                    continue;
                }
            }

            // if any secondary quest, hide loners quest from the list
            if (candidateChapters.Count > 0)
            {
                // Removals are collected first and applied afterwards, because removing from
                // chapList while enumerating it would throw.
                List<ChapterDefinition> removeFromCandidates = new List<ChapterDefinition>();

                foreach (ChapterDefinition chapter in chapList)
                {
                    if (chapter.OnlyShowIfLonely)
                    {
                        removeFromCandidates.Add(chapter);
                    }
                }

                foreach (ChapterDefinition chapter in removeFromCandidates)
                {
                    chapList.Remove(chapter);
                }
            }

            //make available chapters for main and secondaries
            while (chapList.Count < maxChaptersInSelector && candidateChapters.Count > 0)
            {
                ChapterDefinition nextChap = candidateChapters.RandomElement(UnityEngine.Random.Range);
                candidateChapters.Remove(nextChap);

                if (nextChap != null)
                {
                    chapList.Add(nextChap);
                }
            }
        }

        // get challenges
        if (considerChallenges && chapList.Count < maxChaptersInSelector)
        {
            List<ChapterDefinition> candidateChapters = new List<ChapterDefinition>();

            foreach (var challenge in CurrentStory.ChallengeQuests)
            {
                if (challenge == null)
                {
                    continue;
                }

                this.EvaluateAndAddChapters(challenge.Id, challenge.Chapters, candidateChapters);
            }

            // fill the remaining chapter selections
            while (chapList.Count < maxChaptersInSelector && candidateChapters.Count > 0)
            {
                ChapterDefinition nextChap = candidateChapters.RandomElement(UnityEngine.Random.Range);
                chapList.Add(nextChap);
                candidateChapters.Remove(nextChap);
            }
        }

        // The player's pick is handled in SudiceDialogue_OnChapterSelected; no callback tag is
        // needed.
        YagaGame.Director.DoSudiceDialogue(SudiceDialogueData.ChapterSelect(endQuestion, chapList, true), this.SudiceDialogue_OnChapterSelected, null);
    }

    /// <summary>
    /// IsCurrentSceneCrossroads later compares against the scene name set here.
    /// </summary>
    private void GoToCrossroads()
    {
        YagaGame.CurrentGame.MapTransition.SetupAsNewScene("crossroads_camp", "LevelStart");
        YagaGame.Director.LoadNextLevel();
    }

    /// <summary>
    /// Uses the main quest's id, not the current active quest's, to find the "village" chapter; if
    /// that chapter is missing it logs an error and goes nowhere.
    /// </summary>
    private void GoToVillage()
    {
        QuestState mainQuestState = YagaGame.CurrentGame.Narrative.MainQuestState;
        ChapterDefinition chapter = CurrentStory.GetChapter(mainQuestState.QuestId, "village");
        if (chapter == null)
        {
            YagaDebug.LogError("Cannot find village chapter!");
            return;
        }

        this.HandleStartOfNewChapter(chapter);
    }

    /// <summary>
    /// Exactly one next chapter starts directly, more than one opens chapter selection, and zero
    /// does nothing. This reads the current active chapter, while GoToChapterSelection reads the
    /// last finished main chapter.
    /// </summary>
    private void AdvanceMainChapter()
    {
        ChapterDefinition prevChapter = GetCurrentChapter();
        if (prevChapter.NextChapters.Count == 1)
        {
            ChapterDefinition nextChapter = prevChapter.NextChapters[0];
            this.HandleStartOfNewChapter(nextChapter);
        }
        if (prevChapter.NextChapters.Count > 1)
        {
            this.GoToChapterSelection();
        }
    }

    /// <summary>
    /// Opens mod selection only when the chapter needs a mod choice and the built choice set is not
    /// empty. Otherwise it records the chapter as active, saves, sets it up as a new level without
    /// a mod and loads it. With the dialogue, SudiceDialogue_OnModsSelected does the same steps
    /// using the chosen mod.
    /// </summary>
    private void HandleStartOfNewChapter(ChapterDefinition goToChapter)
    {
        if (goToChapter.NeedsModsChoice())
        {
            var modSelectData = SudiceDialogueData.ModsSelect(goToChapter, true);
            if (modSelectData.SudiceChoiceSet.Choices != null && modSelectData.SudiceChoiceSet.Choices.Count > 0)
            {
                YagaGame.Director.DoSudiceDialogue(modSelectData, this.SudiceDialogue_OnModsSelected);
                return;
            }
        }

        MoveToChapter(goToChapter);
        YagaGame.CurrentGame.MapTransition.SetupAsNewLevel(goToChapter);
        YagaGame.Director.LoadNextLevel();
    }

    /// <summary>
    /// If there is no selection, or its data is not ChapterSelectData, gameplay resumes without a
    /// chapter change. A chosen chapter goes through HandleStartOfNewChapter, so it may still ask
    /// for a mod.
    /// </summary>
    private void SudiceDialogue_OnChapterSelected(SudiceDialogueResults dialogueResults, object callbackTag)
    {
        if (dialogueResults.PlayerSelection == null)
        {
            YagaGame.Director.StartGameplay(true);
            return;
        }

        if (!(dialogueResults.PlayerSelection.Value.Data is ChapterSelectData selectData))
        {
            YagaGame.Director.StartGameplay(true);
            return;
        }

        var goTo = selectData.GoToChapter;
        this.HandleStartOfNewChapter(goTo);
    }

    /// <summary>
    /// Uses the same fallback as the chapter callback; with a valid choice it records and saves the
    /// chapter, then sets up the level with the selected mod before loading.
    /// </summary>
    private void SudiceDialogue_OnModsSelected(SudiceDialogueResults dialogueResults, object tag)
    {
        if (dialogueResults.PlayerSelection == null)
        {
            YagaGame.Director.StartGameplay(true);
            return;
        }

        if (!(dialogueResults.PlayerSelection.Value.Data is ChapterModsChoiceData modsChoiceData))
        {
            YagaGame.Director.StartGameplay(true);
            return;
        }

        var goTo = modsChoiceData.GoToChapter;
        MoveToChapter(goTo);
        YagaGame.CurrentGame.MapTransition.SetupAsNewLevel(goTo, modsChoiceData.SelectedMod);
        YagaGame.Director.LoadNextLevel();
    }

    /// <summary>
    /// Handles the persistent PlayerDeath event, whose args must be PlayerRefEventArgs. It sets
    /// three world flags, stops any running conversation of the dialogue system, stores the dying
    /// player's entity for the follow-up callback, and opens the death dialogue with the options
    /// from GetDeathOptions.
    /// </summary>
    private void OnPlayerDeath(YagaEventArgs args)
    {
        YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("give_bread", "true");
        YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("CampCrowPaidNow", "no");
        YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("refresh_merchant", "true");

        PixelCrushers.DialogueSystem.DialogueManager.StopConversation();

        PlayerRefEventArgs playerArgs = args as PlayerRefEventArgs;
        playerEntity = playerArgs.Player.Entity;

        List<DeathOptionSubtypeData> options = GetDeathOptions(playerEntity);

        YagaGame.Director.DoSudiceDialogue(SudiceDialogueData.Death(options, playerEntity, true), SudiceDialogue_OnDeathSelected, null);
    }

    /// <summary>
    /// Applies the chosen death option. An empty selection, or data that is not DeathChoiceData,
    /// just resumes gameplay. Subtypes without a case here do nothing.
    /// </summary>
    private void SudiceDialogue_OnDeathSelected(SudiceDialogueResults dialogueResults, object callbackTag)
    {
        if (dialogueResults.PlayerSelection == null)
        {
            YagaGame.Director.StartGameplay(true);
            return;
        }

        SudiceDialogueChoice dialogueChoice = dialogueResults.PlayerSelection.Value;

        DeathChoiceData deathData = dialogueChoice.Data as DeathChoiceData;
        if (deathData == null)
        {
            YagaGame.Director.StartGameplay(true);
            return;
        }

        switch (deathData.Choice.DeathOptionSubtype)
        {
            case DeathOptionSubtype.WorldFlagOption:
                // Writes the option's new flag value, then posts Resurrected before gameplay
                // resumes.
                YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag(deathData.Choice.FlagID, deathData.Choice.FlagNewValue);
                Globals.Instance.Events.PostPersistentEvent((uint)GameEventsList.Resurrected, null);
                YagaGame.Director.StartGameplay(false);
                break;

            case DeathOptionSubtype.MagicItemOption:
                // Uses up one of the option's magic items. With a savior NPC, Resurrected is not
                // posted here; instead the savior is spawned at the player's position, flagged to
                // revive and made to run its combat move.
                YagaGame.CurrentGame.Player.Inventory.RemoveItem(deathData.Choice.MagicItemID, playerEntity, 1);
                if (deathData.Choice.SaviorNPC != null)
                {
                    YagaGame.CurrentGame.Achievements.AwardAchievement("achievement.boss_helper");
                    var saviour = deathData.Choice.SaviorNPC.Spawn(playerEntity.transform.position);

                    SaviorBehaviour saviourBehaviour = saviour.GetComponent<SaviorBehaviour>();
                    saviourBehaviour.ShouldRevive = true;
                    
                    CombatMoves combatMoves = saviour.GetComponent<CombatMoves>();
                    // 1 << NameToLayer("Enemy") builds a single-bit mask for that layer; for
                    // example, layer index 8 gives 256.
                    combatMoves.ExecuteCombatMove(deathData.Choice.SaviorCombatMoveName, deathData.Choice.AnimationName, 1 << LayerMask.NameToLayer("Enemy"), transform, true);
                }
                else
                {
                    Globals.Instance.Events.PostPersistentEvent((uint)GameEventsList.Resurrected, null);
                }
                YagaGame.Director.StartGameplay(false);
                break;

            case DeathOptionSubtype.CrossroadDeathOption:
                YagaGame.CurrentGame.Player.Charms.ClearBlessings(playerEntity);

                // During the ambush flag the flag is reset and the player goes to the camp with no
                // penalty; otherwise the death penalty applies and the chapter restarts.
                if (YagaGame.CurrentGame.WorldFlags.FlagHasState("ivan_is_during_ambush", "true"))
                {
                    YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("ivan_is_during_ambush", "false");
                    this.GoToCrossroads();
                }
                else
                {
                    this.DoDeathPenalty();
                    YagaGame.Director.RestartChapter();
                }
                break;
        }
    }

    /// <summary>
    /// Follows the personality summary: if the perk selection has any choices it opens charm
    /// selection, otherwise gameplay resumes.
    /// </summary>
    private void SudiceDialogue_AfterPersonalityEventsDialogue(SudiceDialogueResults dialogueResults, object callbackTag)
    {
        SudiceDialogueData secondDialogueData = SudiceDialogueData.PersonalityPerkSelect();

        if (secondDialogueData.SudiceChoiceSet.Choices.Count > 0)
        {
            YagaGame.Director.DoCharmSelection(secondDialogueData, this.SudiceDialogue_OnCharmSelection);
        }
        else
        {
            YagaGame.Director.StartGameplay(true);
        }
    }

    /// <summary>
    /// Takes the player entity from the first player in the global game state. With a selection, it
    /// adds the perk, resets the personality tracker and sets XP and BadLuck to zero. Either way it
    /// saves, posts EnergyChange and resumes gameplay.
    /// </summary>
    private void SudiceDialogue_OnCharmSelection(SudiceDialogueResults dialogueResults, object callbackTag)
    {
        playerEntity = Globals.Instance.CurentGameState.Players[0].Entity;

        if (dialogueResults.PlayerSelection != null && dialogueResults.PlayerSelection.Value.Data != null)
        {
            PerkChoiceData perkChoice = dialogueResults.PlayerSelection.Value.Data as PerkChoiceData;

            PersonalCharmDefinition charm = perkChoice.Choice;
            YagaGame.CurrentGame.Player.Charms.AddPerk(playerEntity, charm);
            YagaGame.CurrentGame.PersonalityTracker.Reset();
            YagaGame.CurrentGame.Player.XP = 0f;
            YagaGame.CurrentGame.Player.BadLuck = 0f;
        }
        YagaGame.SaveCurrentGameData();

        Globals.Instance.Events.PostPersistentEvent((uint)GameEventsList.EnergyChange, null);

        YagaGame.Director.StartGameplay(true);
    }

    /// <summary>
    /// Records the chapter as the active in-progress chapter with its quest id and icon, then saves
    /// at once so the stored narrative state names this chapter.
    /// </summary>
    private void MoveToChapter(ChapterDefinition newChapter)
    {
        YagaGame.CurrentGame.Narrative.UpdateActiveChapter(newChapter.QuestId, newChapter.Id, ProgressState.InProgress, newChapter.IconId);
        YagaGame.SaveCurrentGameData();
    }

    /// <summary>
    /// Saves before anything else, then runs the personality and charm flow if XP is full;
    /// otherwise gameplay resumes.
    /// </summary>
    private void StartCrossroads()
    {
        YagaGame.SaveCurrentGameData();

        if (this.ShouldPresentCharmChoice())
        {
            YagaGame.Director.DoSudiceDialogue(SudiceDialogueData.DoPersonalitySummary(), SudiceDialogue_AfterPersonalityEventsDialogue, null);
            return;
        }

        YagaGame.Director.StartGameplay(true);
    }

    /// <summary>
    /// Resets the "second_wind" flag and saves. If the active chapter is already finished, this
    /// counts as a restart and the start conversation is skipped. The start conversation has no
    /// callback.
    /// </summary>
    private void StartLoadedChapter(ChapterDefinition chapter)
    {
        if (chapter == null)
        {
            throw new Exception("Chapter is null. Check if chapter has invalid ParentQuest");
        }

        YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("second_wind", "not_used");
        YagaGame.SaveCurrentGameData();

        bool isRestart = YagaGame.CurrentGame.Narrative.IsActiveChapterFinished();

        if (chapter.HasSudiceStartConversation && !isRestart)
        {
            YagaGame.Director.DoSudiceDialogue(SudiceDialogueData.FromConversation(chapter.ChapterStartConversation),
                null);
        }
        else
        {
            YagaGame.Director.StartGameplay(true);
        }
    }

    /// <summary>
    /// Resolves the chapter from the current active quest state, which may be any quest. Returns
    /// null if there is no such state or the story has no matching chapter.
    /// </summary>
    ChapterDefinition GetCurrentChapter()
    {
        QuestState currentQuestState = YagaGame.CurrentGame.Narrative.CurrentActiveQuestState;
        if (currentQuestState != null)
        {
            ChapterDefinition current = this.CurrentStory.GetChapter(currentQuestState.QuestId, currentQuestState.CurrentChapterId);
            return current;
        }
        return null;
    }

    /// <summary>
    /// Maps the quest's last finished chapter id to a definition, using the main quest's starting
    /// chapter whenever the lookup comes back null.
    /// </summary>
    ChapterDefinition GetMainStoryLastFinishedChapter(QuestState questState)
    {
        if (questState == null)
        {
            return null;
        }

        string currentChapterId = questState.GetLastFinishedChapterId();
        ChapterDefinition chapter = this.CurrentStory.GetChapter(questState.QuestId, currentChapterId);

        // there should be no nulls on main story, if null, it is terrible error
        if(chapter == null)
        {
            YagaDebug.LogError("Something wrong with Main Story! GetMainStoryLastFinishedChapter didn't find any chapter");
            chapter = CurrentStory.MainQuest.StartingChapter; // hack avoid epic error 
        }
        return chapter;
    }

    /// <summary>
    /// True once XP reaches the MaxXP stat; for example, 120 / 100 = 1.2 gives true. With MaxXP 0,
    /// positive XP gives infinity (true), and 0 / 0 gives NaN (false).
    /// </summary>
    private bool ShouldPresentCharmChoice()
    {
        CharacterStats characterStats = Globals.Instance.CurentGameState.Players[0].GetComponent<CharacterStats>();
        float maxXP = characterStats[Stat.MaxXP];
        float currentXP = YagaGame.CurrentGame.Player.XP;
        if (currentXP / maxXP >= 1.0f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Destroys the equipped hammer and tool and stores each destroyed item's id in its own "to be
    /// returned" flag. It then removes a random talisman and sets the XP-boost-on-death flag. The
    /// local playerEntity here hides the field of the same name.
    /// </summary>
    void DoDeathPenalty()
    {
        Entity playerEntity = Globals.Instance.CurentGameState.Players[0].Entity;
        Inventory inventory = YagaGame.CurrentGame.Player.Inventory;

        // destroy player's hammer
        Weapon hammer = inventory.EquippedHammer;
        if (inventory.DestroyEquipedHammer(playerEntity, out string hammerId))
        {
            YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("hammer_ore_to_be_returned", hammerId);
        }

        // destroy player's tool
        if (inventory.DestroyEquipedTool(playerEntity, out string toolId))
        {
            YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("tool_ore_to_be_returned", toolId);
        }

        inventory.RemoveRandomTalisman(playerEntity);

        YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("give_xp_boost_on_death", "true");
    }
}
