/*
 * Passes every parameter after the subject to the subject's ITriggeredActor and finishes at once.
 * The parameter string is split on commas and its first piece dropped, so "Gate,open,fast" gives
 * {"open", "fast"}.
 */
using System.Linq;
using UnityEngine;
using yaga.code.game.behaviours.dialogue.actors;

namespace PixelCrushers.DialogueSystem.SequencerCommands {

   public class SequencerCommandTriggerActor : SequencerCommand {

      public SequencerCommandTriggerActor() {
      }

      public void Start() {
         Transform subject = GetSubject(0);

         ITriggeredActor triggered = subject.GetComponent(typeof(ITriggeredActor)) as ITriggeredActor;
         string[] strings = GetParameters().Split(',').Skip(1).ToArray();

         triggered.Trigger(strings);
         Stop();
      }
   }

}
