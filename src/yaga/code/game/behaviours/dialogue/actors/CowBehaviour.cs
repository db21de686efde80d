/*
 * Turns a cow actor into a bear fight when dialogue triggers it. A "turn_into_bear" trigger fades
 * the screen and waits half a second. It then disables the dialogue, spawns the bear at the cow's
 * position, starts NPC combat with the bear's first child and hides the cow. A "disableDialogue"
 * trigger only hides the dialogue.
 */
using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors {
    
    public class CowBehaviour : YagaBehaviour, ITriggeredActor {
        public GameObject bear;
        public GameObject dialogueEncounter;
        public GameObject cow;

        private GameObject spawnedBear;
        
        private CombatEncounter combatEncounter;

        public void Trigger(params string[] parameters)
        {
            // Uses substring checks that are not exclusive, so one parameter containing both
            // keywords runs both actions.
            if(parameters[0].Contains("turn_into_bear"))
                StartCoroutine(TurnToBear());
            if(parameters[0].Contains("disableDialogue"))
                DisableDialogue();
        }

        private IEnumerator TurnToBear()
        {
            FadeToBlack();

            yield return new WaitForSeconds(.5f);

            DisableDialogue();
            // The bear must be spawned before StartCombat, because combat reads spawnedBear.
            SpawnBear();
            StartCombat();

            cow.SetActive(false);
        }
        
        private void FadeToBlack()
        {
            Globals.Instance.CameraTransitions.QuestFadeToBlack();
        }

        private void DisableDialogue()
        {
            if(dialogueEncounter != null)
                dialogueEncounter.SetActive(false);
        }

        private void SpawnBear()
        {
            spawnedBear = bear.Spawn(transform.position);
        }

        private void StartCombat()
        {
            // The encounter is looked up lazily under the grandparent and cached in the field. If
            // none is found, combat is skipped.
            if(combatEncounter == null) combatEncounter = transform.parent.parent.GetComponentInChildren<CombatEncounter>();
            if(combatEncounter != null) combatEncounter.StartNPCCombat(spawnedBear.transform.GetChild(0));
        }


    }
}
