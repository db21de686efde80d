/*
 * Drives the giant hen's guardian. GetMad posts a HenGuardianGotMad event at once and removes the
 * guardian two and a half seconds later. The "teleport" trigger removes it immediately.
 * "move_chicken" asks the scene's GiantHenNPC to move aside. QuestComplete posts
 * ChickenReachedDestination. Removal spawns the vanish effect, disables the entity, recycles this
 * object and deactivates its parent.
 */
using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors {

    public class GiantHenGuardian : YagaBehaviour, ITriggeredActor {
        
        public GameObject DissapearVFX;
        /// <summary>
        /// Text set by SetMadText and shown by ShowSelfSpeechBubble.
        /// </summary>
        private string mad;
        
        public void SetMadText(string mad)
        {
            this.mad = mad;
        }

        public void GetMad()
        {
            StartCoroutine(GoAway());
            // The event is posted right away; the removal itself waits inside GoAway.
            entity.PostSelfEvent(YagaEvents.HenGuardianGotMad, null);
        }

        public void QuestComplete()
        {
            entity.PostSelfEvent(YagaEvents.ChickenReachedDestination, null);
        }

        private IEnumerator GoAway()
        {
            // The effect spawns after two seconds, and the guardian disappears half a second after
            // that.
            yield return new WaitForSeconds(2f);
            DissapearVFX.SpawnAsVFX(transform);
            yield return new WaitForSeconds(.5f);

            entity.DisableEntity();
            gameObject.Recycle();
            transform.parent.gameObject.SetActive(false);
        }

        private void GoAwayWithoutWait()
        {
            DissapearVFX.SpawnAsVFX(transform);
            entity.DisableEntity();
            gameObject.Recycle();
            transform.parent.gameObject.SetActive(false);
        }

        private void ShowSelfSpeechBubble()
        {
            // The bubble stays for four seconds at a fixed position, with the thinker named
            // "Guardian".
            entity.PostSelfEvent(YagaEvents.ThinkOutLoud,
                 new ThinkOutLoudEventArgs
                 {
                     Text = mad,
                     ThinkerName = "Guardian",
                     ThoughtOrigin = transform.position,
                     DistanceToForget = -1.0f,
                     TimeToForget = 4.0f,
                     StaticPosition = true
                 }
             );
        }

        private void MoveChicken()
        {
            // Takes whichever GiantHenNPC FindObjectOfType returns, so the scene is expected to
            // hold one.
            GiantHenNPC chicken = FindObjectOfType<GiantHenNPC>();
            chicken.MoveOutOfTheWay();
        }

        public void Trigger(params string[] parameters)
        {
            // Null or empty parameters are ignored here, unlike in several other actors.
            if(parameters == null || parameters.Length == 0)
                return;
            if(parameters[0].Contains("move_chicken"))
                MoveChicken();
            if(parameters[0].Contains("teleport"))
                GoAwayWithoutWait();
        }
    }
}
