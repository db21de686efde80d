/*
 * Adds the blessing whose id is parameter 1 to the subject entity through the shared game actions,
 * then ends the command immediately.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandAddCharm : SequencerCommand
    {
        public void Start()
        {
            Transform subject = GetSubject(0);
            Entity entity = subject.GetComponent<Entity>();
            string blessingID = GetParameter(1);

            Globals.Instance.GameActions.AddBlessing(entity, blessingID);

            Stop();
        }
    }
}
