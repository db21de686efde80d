/*
 * Gives the subject entity the buff whose id is parameter 1, through the shared game actions, and
 * ends the command immediately.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandAddBuff : SequencerCommand
    {
        public void Start()
        {
            Transform subject = GetSubject(0);
            Entity entity = subject.GetComponent<Entity>();
            string buffId = GetParameter(1);

            Globals.Instance.GameActions.AddBuff(entity, buffId);

            Stop();
        }
    }
}
