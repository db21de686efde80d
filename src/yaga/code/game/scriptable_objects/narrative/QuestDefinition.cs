/*
 * A quest asset holding an icon, a starting chapter and its chapter list, with an Id and a
 * localized name taken from the asset name.
 */
using System.Collections.Generic;
using ralbevel.code.common;
using UnityEngine;
using yaga.code.game.scriptable_objects.narrative;

namespace yaga.code.game.scriptable_objects.narrative {
    [CreateAssetMenu(menuName = "Yaga/Story/Quest Definition")]
    public class QuestDefinition : ScriptableObject {
        [Header("Quest Screen Data")]
        public Sprite Icon;

        [Header("Chapters Data - may be null")]
        public ChapterDefinition StartingChapter;
        public List<ChapterDefinition> Chapters;

        /// <summary>
        /// Lower-cased, so lookups by quest id must pass the lower-case form; QuestName below uses
        /// the asset name as typed.
        /// </summary>
        public string Id { get { return this.name.ToLowerInvariant(); } }
        public string QuestName { get { return LocalizedStrings.GetString("quest." + this.name + ".name"); } }
        /// <summary>
        /// Both methods read StartingChapter directly, so they need it assigned.
        /// </summary>
        public string GetInitialChapterId() { return this.StartingChapter.Id; }
        public string GetIconId() { return StartingChapter.IconId; }
    }
}
