/*
 * Assets that group death options by type, each with a priority and a list of subtypes. A subtype
 * holds a base localization key plus string IDs restricted to magic items, world flags, combat
 * moves and flag states, and also a savior NPC prefab and an animation name. Its preview text
 * joins the state and next-action strings built from the key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;

namespace yaga.code.game.scriptable_objects.narrative
{
    [Serializable]
    public class DeathOptionsData : ScriptableObject
    {
        public List<DeathOptionTypeData> DeathOptions;
    }

    [Serializable]
    public class DeathOptionTypeData
    {
        public int Priority;
        public DeathOptionType DeathOptionType;
        public List<DeathOptionSubtypeData> DeathSubtypesOptions;

    }

    [Serializable]
    public class DeathOptionSubtypeData
    {
        public int Priority;
        public DeathOptionSubtype DeathOptionSubtype;
        public string DeathOptionTextsKey;
        /// <summary>
        /// With key "drown" these read "drown.state" and "drown.nextaction"; this passes false
        /// where chapter previews pass true.
        /// </summary>
        public string PreviewState { get { return LocalizedStrings.GetString(DeathOptionTextsKey + ".state", false); } }
        public string PreviewNextAction { get { return LocalizedStrings.GetString(DeathOptionTextsKey + ".nextaction", false); } }

        [Strings.YagaProperty("yaga.code.game.Strings+MagicItems.Values")]
        public string MagicItemID;
        [Strings.YagaProperty("yaga.code.game.Strings+WorldFlags.Values")]
        public string FlagID;
        public GameObject SaviorNPC;
        [Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
        public string SaviorCombatMoveName;
        public string AnimationName;
        [Strings.YagaProperty("yaga.code.game.Strings+WorldFlagStates.Values")]
        public string FlagRequiredValue;
        [Strings.YagaProperty("yaga.code.game.Strings+WorldFlagStates.Values")]
        public string FlagNewValue;
        /// <summary>
        /// Same layout as the chapter preview: state, arrow, line break, next action.
        /// </summary>
        public string GetPreviewText()
        {
            return string.Format("{0} ↕\n{1}", PreviewState, PreviewNextAction);
        }
    }
}
