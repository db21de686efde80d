/*
 * Hides the fake tzar when dialogue triggers exactly "hide". The screen fades, and half a second
 * later the dialogue and this object are deactivated.
 */
using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors {

    public class FakeTzarBehaviour : YagaBehaviour, ITriggeredActor {
        public GameObject dialogueEncounter;
        
        public void Trigger(params string[] parameters)
        {
            // Uses Equals rather than a substring check, so only the exact keyword matches.
            if(parameters[0].Equals("hide"))
                StartCoroutine(HideCo());
        }

        private IEnumerator HideCo()
        {
            FadeToBlack();
            yield return new WaitForSeconds(.5f);
            DisableDialogue();
            Hide();
        }

        private void FadeToBlack()
        {
            Globals.Instance.CameraTransitions.QuestFadeToBlack();
        }

        private void DisableDialogue()
        {
            dialogueEncounter.SetActive(false);
        }

        private void Hide()
        {
            // Deactivates this object itself, the last step of the coroutine.
            gameObject.SetActive(false);
        }
    }
}
