/*
 * Makes a drunkard pass out when dialogue triggers "passout". Passout switches the
 * AnimationPlayback default to a non-looping faint animation and reinitializes it. A tenth of a
 * second later it hides the dialogue encounter.
 */
using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors {
    
    public class DrunkardBehaviour : YagaBehaviour, ITriggeredActor {
        
        public GameObject dialogueEncounter;
        public float waitPostFaint = 2.5f;
        public AnimationPlayback anim;
        
        public string faintAnim = "faint";
        public string sleepingAnim = "sleeping";
        
        public void Trigger(params string[] parameters)
        {
            if(parameters[0].Contains("passout"))
                StartCoroutine(Passout());
        }

        private IEnumerator Passout()
        {
            // The default animation name and loop setting are changed before Initialize runs.
            anim.defaultAnimationName = faintAnim;
            anim.DefaultLoop = false;
            anim.Initialize();

            // The dialogue closes 0.1 seconds after the faint animation is set.
            yield return new WaitForSeconds(0.1f);

            dialogueEncounter.SetActive(false);
        }
        
        private void FadeToBlack()
        {
            Globals.Instance.CameraTransitions.QuestFadeToBlack();
        }
    }
}
