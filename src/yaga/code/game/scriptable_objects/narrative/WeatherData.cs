/*
 * Data for chapter modifiers. A ChapterMod carries an option id, an icon, world charms, a camera
 * LUT, weather, extra tags and optional replacement map data. A ChapterModChoiceSet groups several
 * mods under one question id.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.scriptableobjects;

namespace yaga.code.game.scriptable_objects.narrative
{
    [System.Serializable]
    public class ChapterMod
    {
        public string OptionId;
        public Sprite IconThumbnail;

        public List<WorldCharmDefinition> WorldCharms;

        public Texture CameraLUT;
        public WeatherConditions Weather;

        public TagList AdditionalTags;

        public MapData OverrideMapData;

        /// <summary>
        /// With OptionId "fog" this joins the "fog.text" and "fog.text_more" strings, split by an
        /// arrow and a line break.
        /// </summary>
        public string GetPreviewText()
        {
            string preview_state = LocalizedStrings.GetString(OptionId + ".text", true, 10);
            string preview_next_action = LocalizedStrings.GetString(OptionId + ".text_more", true, 10);
            return string.Format("{0} ↕\n{1}", preview_state, preview_next_action);
        }
    }

    [CreateAssetMenu(menuName = "Yaga/Story/Chapter Choice Set")]
    public class ChapterModChoiceSet : ScriptableObject
    {
        public string YagaQuestionId;
        public ChapterMod[] Mods;

        public string Id { get { return this.name; } }
    }
}
