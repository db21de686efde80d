/*
 * Changes the subject's coins by the integer in parameter 1 by posting a CoinsChanged event to its
 * own Entity, then ends at once.
 */
using UnityEngine;
using yaga.code.engine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandAddGold : SequencerCommand
    {
        public void Start()
        {
            Transform speaker = GetSubject(0);
            int goldAmount = GetParameterAsInt(1);
            Entity actorEntity = speaker.GetComponent<Entity>();

            // A zero amount or a subject without an Entity sends nothing.
            if (actorEntity && goldAmount != 0)
                actorEntity.PostSelfEvent((uint)YagaEntityEvent.CoinsChanged, new CoinsChangedEventArgs { CoinsDelta = goldAmount });

            Stop();
        }
    }
}
