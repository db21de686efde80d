/*
 * Asset describing a map: its environment and scene tags, Likho ambush settings, and sections that
 * hold quest tag lists and room and critical path counts. It also carries map metrics, a presence
 * override and display flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using yaga.code.engine;
using yaga.code.game.map_generation;

namespace yaga.code.game.scriptableobjects
{
    [CreateAssetMenu(menuName = "Yaga/Story/Map Data")]
    public class MapData : ScriptableObject
    {
        [Serializable]
        public class MapSection
        {
            public string SectionId;

            public TagList MainQuest;
            public List<TagList> SecondaryQuests;
            public List<TagListWeighted> FillerQuests;

            public int MaxRoomsCount;
            public int CriticalPathLengthBefore;
            public int CriticalPathLengthAfter;

            /// <summary>
            /// ToString returns SectionId, so lists and logs show the section by its id.
            /// </summary>
            public override string ToString()
            {
                return SectionId;
            }
        }

        public TagList EnvironmentTag;
        public bool IgnoreLikhoAmbush;
        public TagList ExtraLikhoTags;
        public bool IgnoreEnvironmentTag;
        public List<TagList> Scenes;
        public List<MapSection> Sections;
        public MapMetrics Metrics;
        public string OverridePresenceId;
        public bool DisableMinimap;

        /// <summary>
        /// The coin and part display stays on unless it is turned off in the asset.
        /// </summary>
        public bool CoinsAndPartsDisplay = true;
    }
}
