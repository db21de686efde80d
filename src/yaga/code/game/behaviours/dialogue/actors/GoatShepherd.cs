/*
 * Frees the goat on any dialogue trigger. The screen fades, and half a second later the actor
 * registered with the Dialogue System under goatPriestID is moved. Its parent goes to
 * goatFreePosition and its IsometricObject is enabled.
 */
using PixelCrushers.DialogueSystem;
using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors
{
    public class GoatShepherd : YagaBehaviour, ITriggeredActor
    {
        public Transform goatFreePosition;
        public string goatPriestID = "GoatPriest";

        public void Trigger(params string[] parameters)
        {
            StartCoroutine(Teleport());
        }

        private IEnumerator Teleport()
        {
            FadeToBlack();
            yield return new WaitForSeconds(.5f);

            TeleportGoat();
        }

        private void FadeToBlack()
        {
            Globals.Instance.CameraTransitions.QuestFadeToBlack();
        }

        [ContextMenu("Test Teleport")]
        void TeleportGoat()
        {
            // The actor is found through the Dialogue System's registry, so it must be registered
            // under goatPriestID.
            Transform goatActor = PixelCrushers.DialogueSystem.CharacterInfo.GetRegisteredActorTransform(goatPriestID);
            // Moves the parent, so the whole actor hierarchy shifts with it.
            goatActor.parent.position = goatFreePosition.position;
            // The true argument also finds the IsometricObject on an inactive child.
            goatActor.GetComponentInChildren<IsometricObject>(true).enabled = true;
        }
    }
}
