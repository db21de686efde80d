/*
 * Finds the component on the subject that implements IInitializedActor, calls its Init, and ends
 * the command at once.
 */
using UnityEngine;
using pelvetix;
using yaga.code.game.behaviours.dialogue.actors;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandInitializeActor : SequencerCommand
    {
        public void Start()
        {
            Transform subjectTransf = GetSubject(0);
            IInitializedActor initialized = subjectTransf.GetComponent(typeof(IInitializedActor)) as IInitializedActor;
            initialized.Init();
            Stop();
        }
    }
}
