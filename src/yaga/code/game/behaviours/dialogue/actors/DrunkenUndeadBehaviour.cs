/*
 * Removes an undead drinker on any dialogue trigger, whatever the parameters. The screen fades,
 * and the entity tagged "ivan" plays a non-looping drink animation. Half a second later it
 * switches to sleeping, while the dialogue and the actor are hidden.
 */
using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors {

    public class DrunkenUndeadBehaviour : YagaBehaviour, ITriggeredActor {
        public GameObject actor;
        public GameObject dialogueEncounter;
        public void Trigger(params string[] parameters)
        {
            StartCoroutine(Disappear());
        }

        private IEnumerator Disappear()
        {
            FadeToBlack();
            
            // Fetches the entity by its store tag "ivan"; this relies on that tag being
            // registered.
            Entity ivan = Globals.Instance.EntityStore.GetEntityWithTag("ivan");
            ivan.ChangeAnimation("drink", false);

            yield return new WaitForSeconds(.5f);
            
            // Called without a loop argument, unlike the drink call above.
            ivan.ChangeAnimation("sleeping");
            DisableDialogue();
            actor.SetActive(false);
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
