/*
 * Handles Koschei's box from dialogue. No parameters or "allow_unlocked" closes the dialogue at
 * once. "lock_box" fades the screen, and half a second later it swaps the box animation to the
 * locked one and closes the dialogue. SetGlow and LockBox change the AnimationPlayback default
 * animation and reinitialize it; both can also be tested from the editor context menu.
 */
using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors {

    public class KoscheiBoxBehaviour : YagaBehaviour, ITriggeredActor {
        public string lockedBox;
        public string glowBox;

        public AnimationPlayback animPlay;
        public GameObject dialogueEncounter;

        public void Trigger(params string[] parameters)
        {
            // An empty parameter list only closes the dialogue.
            if(parameters.Length == 0)
            {
                dialogueEncounter.SetActive(false);
                return;
            }

            // The substring checks are not exclusive, so a parameter holding both keywords closes
            // the dialogue and also locks the box.
            if(parameters[0].Contains("allow_unlocked"))
                dialogueEncounter.SetActive(false);
        
            if(parameters[0].Contains("lock_box"))
                StartCoroutine(CorLockBox());
        }

        [ContextMenu("Test Glow")]
        public void SetGlow()
        {
            animPlay.defaultAnimationName = glowBox;
            // Initialize runs after the name changes, the same pattern LockBox uses.
            animPlay.Initialize();
        }
        
        [ContextMenu("Test Locked")]
        private void LockBox()
        {
            animPlay.defaultAnimationName = lockedBox;
            animPlay.Initialize();
        }

        private IEnumerator CorLockBox()
        {
            FadeToBlack();
            yield return new WaitForSeconds(.5f);
            // The locked animation is applied after the fade's half-second wait.
            LockBox();
            dialogueEncounter.SetActive(false);
        }

        private void FadeToBlack()
        {
            Globals.Instance.CameraTransitions.QuestFadeToBlack();
        }
    }
}
