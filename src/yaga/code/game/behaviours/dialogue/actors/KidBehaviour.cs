/*
 * Removes a kid NPC when dialogue triggers "teleport". The screen fades, and half a second later
 * the npc object is deactivated.
 */
using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;


namespace yaga.code.game.behaviours.dialogue.actors {

    public class KidBehaviour : YagaBehaviour, ITriggeredActor {
        public GameObject npc;
        
        public void Trigger(params string[] parameters)
        {
            // Null or empty parameters are ignored, and any parameter containing "teleport"
            // matches.
            if(parameters != null && parameters.Length > 0 && parameters[0].Contains("teleport"))
                StartCoroutine(Teleport());
        }

        private IEnumerator Teleport()
        {
            FadeToBlack();
            yield return new WaitForSeconds(.5f);
            npc.SetActive(false);
        }

        private void FadeToBlack()
        {
            Globals.Instance.CameraTransitions.QuestFadeToBlack();
        }
    }
}
