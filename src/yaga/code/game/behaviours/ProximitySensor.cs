/*
 * Posts an EntityInteractedWith event to TargetEntity when a collider with the target tag enters
 * this trigger, so proximity acts as an interaction. userInProximitySensor blocks re-firing until
 * a matching collider exits. SingleUsage, together with wasTriggerd, limits firing to the first
 * entry ever.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.devtools;
using yaga.code.engine.devtools.builder;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours {
    public class ProximitySensor : YagaBehaviour {

        bool wasTriggerd;
        bool userInProximitySensor;
        public string TargetColliderTag = "Player";
        public bool SingleUsage;

        public Entity TargetEntity;

        /// <summary>
        /// With SingleUsage off, the first tagged entry fires, a second tagged collider entering
        /// meanwhile does nothing, and once any tagged collider exits, the next entry fires again.
        /// </summary>
        void OnTriggerEnter2D(Collider2D collision) {
            if (userInProximitySensor)
                return;
            if (!collision.CompareTag(TargetColliderTag))
                return;
            if (SingleUsage == true && wasTriggerd == true)
                return;

            userInProximitySensor = true;
            wasTriggerd = true;

            // Holds null when the collider has no Entity; the event is posted regardless.
            var interactionCandidateEntity = collision.GetComponent<Entity>();

            TargetEntity.PostSelfEvent(GameplayEvents.EntityInteractedWith, new InteractedWithEventArgs() {
                SourceEntity = interactionCandidateEntity
            });
        }

        void OnTriggerExit2D(Collider2D collision) {
            if (!collision.CompareTag(TargetColliderTag))
                return;
            userInProximitySensor = false;
        }
    }
}
