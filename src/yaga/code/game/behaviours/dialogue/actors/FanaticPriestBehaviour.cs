/*
 * Handles the fanatic priest's dialogue triggers. "teleport" fades the screen and, after half a
 * second, hides the dialogue and the parent object. "fight" starts the nearby combat encounter.
 * The checks are substring tests, so both can run.
 */
using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors {

    public class FanaticPriestBehaviour: YagaBehaviour, ITriggeredActor {
        
        public GameObject dialogueEncounter;
        public CombatEncounter CombatEncounter;
        public void Trigger(params string[] parameters)
        {
            if(parameters[0].Contains("teleport"))
                StartCoroutine(RunAway());
            if(parameters[0].Contains("fight"))
            {
                // An unassigned encounter is searched for under the grandparent and cached. If
                // none is found, the fight is skipped.
                if(CombatEncounter == null) CombatEncounter = transform.parent.parent.GetComponentInChildren<CombatEncounter>();
                if(CombatEncounter != null) CombatEncounter.StartCombat();
            }
        }

        private IEnumerator RunAway()
        {
            FadeToBlack();
            yield return new WaitForSeconds(.5f);
            DisableDialogue();

            // The parent is deactivated, which hides the priest with its siblings.
            transform.parent.gameObject.SetActive(false);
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
