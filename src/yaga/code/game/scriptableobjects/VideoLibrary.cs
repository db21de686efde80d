/*
 * Cutscene library that swaps in a no-blood variant when blood is disabled in the settings.
 */
using System;
using yaga.code.engine;
using yaga.code.game.attributes;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.utils;

namespace yaga.code.game.scriptableobjects
{
    [Serializable]
    public class VideoLibrary : ContentTypeLibrary<CutsceneData>
    {
        public CutsceneData GetCutsceneData(string id)
        {
            var data = GetById(id);
            // The variant is used only when metadata exists, the cutscene has hasNoBloodVersion,
            // blood is off and, for id "intro", an entry "intro_no_blood" exists. Otherwise the
            // regular entry, or null, is returned.
            if (data != null && YagaGame.MetaData != null)
            {
                // If blood efficts are disabled, and no-blood video is registered, play that one instead
                if (data.hasNoBloodVersion && !YagaGame.MetaData.Settings.IsBloodEnabled)
                {
                    var noBloodData = GetById(id + "_no_blood");
                    if (noBloodData != null)
                    {
                        data = noBloodData;
                    }
                }
            }

            return data;
        }
    }
}
