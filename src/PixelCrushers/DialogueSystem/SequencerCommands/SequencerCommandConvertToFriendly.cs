/*
 * Gives the first subject the friendly buff with the second subject's Entity set as its leader,
 * then ends at once. The buff is fetched by id from content and configured in a callback while the
 * first subject's BuffHolder adds it.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.buffs.passives;
using yaga.code.game.components;
using yaga.code.game.enums;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandConvertToFriendly : SequencerCommand
    {
        private const string BUFF_FRIENDLY_ID = "buff_friendly";

        public void Start()
        {
            Transform subjectTransf = GetSubject(0);
            Entity subjectEntity = subjectTransf.GetComponent<Entity>();

            Transform friendSubjectIndex = GetSubject(1);
            Entity friendEntity = friendSubjectIndex.GetComponent<Entity>();

            Buff buffFriendly = Globals.Content.Buffs.GetById(BUFF_FRIENDLY_ID);
            BuffHolder subjectBuffHolder = subjectTransf.GetComponent<BuffHolder>();
            // The leader and lifetime are set inside the callback that AddAndCustomizeBuff is
            // given.
            subjectBuffHolder.AddAndCustomizeBuff(buffFriendly, (Buff buff) =>
            {
                FriendlyBuff friendlyBuff = buff.GetComponent<FriendlyBuff>();
                friendlyBuff.Leader = friendEntity;
                // A lifetime this large keeps the buff from running out during normal play.
                buff.Lifetime = 999999f;
            });

            Stop();
        }
    }
}
