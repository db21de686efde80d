/*
 * Makes the goat priest run off on any dialogue trigger. The screen fades, and half a second later
 * the dialogue and the goat object are hidden.
 */
using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors {

    public class GoatPriest: YagaBehaviour, ITriggeredActor {
        public GameObject goat;
        public GameObject dialogueEncounter;
        
        public void Trigger(params string[] parameters)
        {
            // Every trigger, whatever its parameters, starts the run-away sequence.
            StartCoroutine(RunAway());
        }

        private IEnumerator RunAway()
        {
            FadeToBlack();
            yield return new WaitForSeconds(.5f);
            DisableDialogue();

            goat.SetActive(false);
        }

        private void FadeToBlack()
        {
            Globals.Instance.CameraTransitions.QuestFadeToBlack();
        }

        private void DisableDialogue()
        {
            dialogueEncounter.SetActive(false);
        }

    }
}
