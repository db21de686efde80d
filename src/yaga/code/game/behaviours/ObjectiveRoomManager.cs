/*
 * Runs a one-time item encounter in a room. The first collider carrying an Entity that enters the
 * trigger spawns the Yaga actor prefab under ActorRoot. It then plays the actor's "appear" and
 * forwards an INTERACTION from that entity to the prefab's dialogue encounter. When "appear"
 * completes, the actor switches to a looping "idle" through its registered event callback. The
 * dialogue then calls Trigger: "take_apple" or "take_item" plays the word item's "collect" and
 * hides the item object. "dismiss" hides the dialogue, activates both room exits, and plays the
 * actor's "disappear".
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours.dialogue.triggers;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class ObjectiveRoomManager : YagaBehaviour, ITrigger
    {
        public GameObject RoomExitLeft;
        public GameObject RoomExitRight;

        public GameObject YagaActorPrefab;
        public GameObject ActorRoot;
        
        public GameObject ItemGameObject;
		/// <summary>
		/// This entity plays "collect" when an item is taken, and may be left unset.
		/// </summary>
		public Entity WordItemEntity;
        
        /// <summary>
        /// DialogueEncounter and YagaEntity are assigned only in OnTriggerEnter2D, so the methods
        /// after it depend on that having run.
        /// </summary>
        private Entity DialogueEncounter;
        private Entity YagaEntity;
        /// <summary>
        /// This flag is a one-shot gate for the encounter and also for Trigger.
        /// </summary>
        private bool dialogueTriggered;
        
        protected override void OnGlobalsLoaded()
        {
            base.OnGlobalsLoaded();
        }
        
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (dialogueTriggered)
                return;

            Entity entity = collision.GetComponent<Entity>();
            if (entity == null)
                return;

            // Set once an entity enters, so a collider with no Entity does not use up the encounter.
            dialogueTriggered = true;

            GameObject YagaActor = YagaActorPrefab.Spawn(ActorRoot.transform, Vector2.zero);
            // The prefab must have direct children named "yaga_actor" and "dialogue_encounter",
            // because Transform.Find without a path matches direct children only.
            YagaEntity = YagaActor.transform.Find("yaga_actor").GetComponent<Entity>();
            // The registered callback lets this manager react to the actor's animation events
            // without a behaviour on the actor.
            YagaEntity.RegisterForEvents(OnExecutorEvent);
            DialogueEncounter = YagaActor.transform.Find("dialogue_encounter").GetComponent<Entity>();

            // The "appear" animation does not loop, so its Complete event is what OnExecutorEvent
            // waits for.
            YagaEventsHelper.ChangeAnimation(YagaEntity, "appear", false);

            // Dispatch the interaction to the Dialogue Encounter
            DialogueEncounter.PostSelfEvent(
                EventIds.Interaction.INTERACTION,
                new InteractedWithEventArgs() {SourceEntity = entity});
        }

        private void TakeItem()
        {
			// Play the Item Disappear Anim (Word cube disappears)
            if (WordItemEntity)
            {
                YagaEventsHelper.ChangeAnimation(WordItemEntity, "collect", false);
            }
			
			if (ItemGameObject)
            {
				ItemGameObject.SetActive(false);
            }
        }

        private void EndItemInteraction()
        {
            // There is no null check here. This relies on Trigger returning until
            // dialogueTriggered is set, which happens just before DialogueEncounter is assigned.
            DialogueEncounter.gameObject.SetActive(false);
            if (RoomExitLeft)
            {
                RoomExitLeft.SetActive(true);
            }
            
            if (RoomExitRight)
            {
                RoomExitRight.SetActive(true);
            }

            // Unity's bool conversion is false for a destroyed object as well as for null.
            if (YagaEntity)
            {
                YagaEventsHelper.ChangeAnimation(YagaEntity, "disappear", false);
            }
        }

        private void OnExecutorEvent(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == EventIds.CombatAnimation.ANIMATION_EVENT)
            {
                var ax = eventArgs as AnimationEventArgs;

                if (ax.AnimationName == "appear")
                {
                    if (ax.AnimationEvent == "Complete")
                    {
                        // Only the Complete event of "appear" is handled, and every other
                        // animation event from the actor is ignored.
                        YagaEventsHelper.ChangeAnimation(YagaEntity, "idle", true);
                    }
                }
            }
		}
        
        public void Trigger(params string[] parameters)
        {
            // Calls that arrive before an entity has entered are dropped, so every method below
            // can use the spawned actor.
            if (!dialogueTriggered)
                return;

            if (parameters.Length == 0)
                return;

            string param = parameters[0];

            // Only the first parameter is read. "dismiss" and the take actions come in as separate
            // calls, in whatever order the dialogue sends them.
            if (param.Equals("dismiss"))
            {
                EndItemInteraction();
            }
            
            if (param.Equals("take_apple") || param.Equals("take_item"))
            {
                TakeItem();
            }
        }
    }
}
