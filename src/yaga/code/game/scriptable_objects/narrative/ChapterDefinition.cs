/*
 * Describes one chapter of a quest as an asset created in the editor. It holds the parent quest,
 * the flags the chapter needs or forbids, a base localization key, start and end conversations,
 * spawn points, map and weather data, mod choice sets, world charms and the chapters that can
 * follow. The derived properties build localization keys from LocalizationKeyBase and identifiers
 * from asset names.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using System.Collections.Generic;
using yaga.code.game.user_data.data;
using yaga.code.game.scriptableobjects;

namespace yaga.code.game.scriptable_objects.narrative
{
    [CreateAssetMenu(menuName = "Yaga/Story/ChapterDefinition")]
    public class ChapterDefinition : ScriptableObject
    {
        public QuestDefinition ParentQuest;

        [Header("Quest Requirements")]
        public List<QuestFlag> RequiredFlags;
        public List<QuestFlag> ForbiddenFlags;

        public bool OnlyShowIfLonely;

        [Header("Narrative Texts Keys")]
        public string LocalizationKeyBase;

        [Header("Narrative Data")]
        public Sprite IconThumbnail;

        public ChapterType ChapterType;

        [Header("Sudice Conversation")]
        public bool SkipSudiceConversations = false;
        [ConversationPopup(true)]
        [Tooltip("Conversation to start. Leave blank for no conversation.")]
        public string ChapterStartConversation = string.Empty;
        [ConversationPopup(true)]
        [Tooltip("Conversation to start. Leave blank for no conversation.")]
        public string ChapterEndConversation = string.Empty;

        [Strings.YagaProperty("yaga.code.game.Strings+SpawnPoints.Values")]
        public string SpawnPoint = "LevelStart";
        [Strings.YagaProperty("yaga.code.game.Strings+SpawnPoints.Values")]
        public string SpawnPointOnLoadGame = "LevelStart";        

        [Header("Map Data")]
        [Space(10)]
        public bool IsStaticScene = false;
        public MapData MapData;

        [Header("Weather")]
        [Space(10)]
        public Texture CameraLUT;
        public WeatherConditions Weather;

        [Space(20)]
        [Header("One Shot Data")]
        public bool IsRepeatable = false;

        [Header("Chapter Start Mods")]
        [Space(10)]
        public ChapterModChoiceSet[] Mods;
        public WorldCharmDefinition[] WorldCharms;

        [Space(10)]
        [Header("Chapter End")]
        public List<ChapterDefinition> NextChapters;
        public bool IgnoreSecondaries = false;
        public bool IgnoreChallenges = false;
        public int MinChaptersDelay = 1;

        /// <summary>
        /// The chapter's identifier is its asset name, so renaming the asset changes the Id that
        /// lookups compare against.
        /// </summary>
        public string Id { get { return this.name; } }

        /// <summary>
        /// Null when no parent quest is assigned; otherwise the parent's Id, which is the quest
        /// asset name in lower case.
        /// </summary>
        public string QuestId { get { return ParentQuest != null ? ParentQuest.Id : null; } }

        /// <summary>
        /// Falls back to the literal "icon_none" when no thumbnail sprite is set.
        /// </summary>
        public string IconId { get { return IconThumbnail != null ? IconThumbnail.name : "icon_none"; } }

        /// <summary>
        /// The keys are built by suffixing the base: with base "ch1" these read "ch1.state" and
        /// "ch1.nextaction".
        /// </summary>
        public string PreviewState { get { return LocalizedStrings.GetString(LocalizationKeyBase + ".state", true, 10); } }
        public string PreviewNextAction { get { return LocalizedStrings.GetString(LocalizationKeyBase + ".nextaction", true, 10); } }

        /// <summary>
        /// Only builds the key; HasEndQuestion checks whether a string actually exists for it.
        /// </summary>
        public string EndQuestionId {  get { return LocalizationKeyBase + ".endquestion"; } }
        public bool HasEndQuestion { get { return yaga.code.game.LocalizedStrings.HasString(this.EndQuestionId); } }

        /// <summary>
        /// A conversation counts only when its name is non-empty and SkipSudiceConversations is
        /// off; the skip flag overrides both start and end.
        /// </summary>
        public bool HasSudiceStartConversation { get { return !string.IsNullOrEmpty(this.ChapterStartConversation) && !this.SkipSudiceConversations; } }
        public bool HasSudiceEndConversation { get { return !string.IsNullOrEmpty(this.ChapterEndConversation) && !this.SkipSudiceConversations; } }

        /// <summary>
        /// True only for a non-null, non-empty Mods array.
        /// </summary>
        public bool NeedsModsChoice() { return Mods != null && Mods.Length > 0; }

        /// <summary>
        /// Joins the state text and the next-action text with an arrow and a line break between
        /// them.
        /// </summary>
        public string GetPreviewText()
        {
            return string.Format("{0} ↕\n{1}", PreviewState, PreviewNextAction);
        }
    }
}
