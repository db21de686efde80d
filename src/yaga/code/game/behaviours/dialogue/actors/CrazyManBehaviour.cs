/*
 * Handles the caged madman's dialogue triggers. "escape" fades the screen and, after half a
 * second, shifts the actor by escapeFromCageOffset and enables its IsometricObject. "teleport"
 * fades and then hides both the dialogue and the actor. "disableDialogue" hides the dialogue
 * immediately. The checks are substring tests and are not exclusive.
 */
using PixelCrushers.DialogueSystem;
using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors
{
    public class CrazyManBehaviour : YagaBehaviour, ITriggeredActor
    {
        /// <summary>
        /// With the default value, escaping moves the transform three units down on the y axis.
        /// </summary>
        public Vector3 escapeFromCageOffset = new Vector3(0, -3, 0);
        public GameObject dialogueEnc;
        public Transform transToMove;
        public GameObject actor;

        private bool triggered;

        public void Trigger(params string[] parameters)
        {
            if(parameters[0].Contains("escape"))
                StartCoroutine(FreeFromCage());
            if(parameters[0].Contains("teleport"))
                StartCoroutine(Teleport());
            if(parameters[0].Contains("disableDialogue"))
                dialogueEnc.SetActive(false);
        }

        /// <summary>
        /// Reverses the disableDialogue trigger by switching the dialogue encounter back on.
        /// </summary>
        public void EnableDialogue()
        {
            dialogueEnc.SetActive(true);
        }

        IEnumerator FreeFromCage()
        {
            FadeToBlack();

            yield return new WaitForSeconds(.5f);

            transToMove.position += escapeFromCageOffset;
            // Looks up the first IsometricObject under this actor and enables it after the move.
            GetComponentInChildren<IsometricObject>().enabled = true;
        }

        IEnumerator Teleport()
        {
            FadeToBlack();

            yield return new WaitForSeconds(.5f);

            dialogueEnc.SetActive(false);
            actor.SetActive(false);
        }

        private void FadeToBlack()
        {
            Globals.Instance.CameraTransitions.QuestFadeToBlack();
        }
    }
}
