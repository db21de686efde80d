/*
 * Posts the body part delta from parameter 1 as an event to the subject's own Entity, then ends at
 * once.
 */
using UnityEngine;
using yaga.code.engine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandAddBodyParts : SequencerCommand
    {
        public void Start()
        {
            Transform speaker = GetSubject(0);
            int bodyParts = GetParameterAsInt(1);
            Entity actorEntity = speaker.GetComponent<Entity>();

            // No event is sent when the subject has no Entity or the delta is zero, but negative
            // deltas are posted.
            if (actorEntity && bodyParts != 0)
                actorEntity.PostSelfEvent((uint)YagaEntityEvent.BodyPartsChanged, new BodyPartsChangedEventArgs { BodyPartsDelta = bodyParts });

            Stop();
        }

    }
}
