/*
 * Hides an actor by disabling the interaction prompt found under its parent and disabling its
 * Entity, then ends at once.
 */
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.buffs;
using yaga.code.engine;
using yaga.code.game.behaviours.dialogue.actors;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandHideActor : SequencerCommandYagaBase
    {
        protected override void OnStart()
        {
            Transform subjectTransf = GetSubject(0);
            // The search starts at the parent and includes inactive objects, so the first prompt
            // found may sit on a sibling of the subject.
            InteractionPrompt interactionPrompt = subjectTransf.parent.GetComponentInChildren<InteractionPrompt>(true);
            interactionPrompt.enabled = false;

            Entity entity = subjectTransf.GetComponent<Entity>();
            entity.DisableEntity();

            Stop();
        }
    }
}
