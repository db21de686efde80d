/*
 * Room trigger with a single use. The first collider to enter sets dialogueTriggered, and if that
 * collider carries an Entity, InteractionReceived is posted to DialogueEncounterEntity with the
 * intruder as source. Trigger does nothing until then. After that, a first parameter of "forge"
 * opens the golden crafting menu for the entity tagged "ivan".
 */
using yaga.code.engine;
using yaga.code.game.behaviours.dialogue.triggers;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.behaviours {
	public class FrozenCaveManager : YagaBehaviour, ITrigger {
		public GameObject ExitLeft;
		public GameObject ExitRight;
		public Entity DialogueEncounterEntity;
		private bool dialogueTriggered;
		public void Trigger(params string[] parameters) {
			// Calls made before any collider has entered are ignored.
			if (!dialogueTriggered) {
				return;
			}

			if (parameters.Length == 0) {
				return;
			}
			string parameter = parameters[0];
			if (parameter.Equals("forge")) {
				// The crafting menu is tied to the PlayerController of the entity tagged "ivan",
				// not to whoever caused the trigger.
				Entity ivanEntity = Globals.Instance.EntityStore.GetEntityWithTag("ivan");
				Globals.Instance.Events.PostPersistentEvent(Game.Events.MenuCraftingUIRequested, new CraftingUIRequestedArgs {
					MenuName = "crafting_menu",
					ForgeType = ForgeType.ForgeTypeGolden,
					PlayerController = ivanEntity.GetComponent<PlayerController>()
				});
			}
		}

		void OnTriggerEnter2D(Collider2D collision)
		{
			if(dialogueTriggered)
			{
				return;
			}
			
			// The flag is set before the Entity check, so a collider with no Entity still uses up
			// the one dialogue trigger.
			dialogueTriggered = true;
			Entity intruder = collision.GetComponent<Entity>();
			if(intruder == null)
			{
				return;
			}

			DialogueEncounterEntity.PostSelfEvent(Game.Events.InteractionReceived, new InteractedWithEventArgs
			{
				SourceEntity = intruder
			});
		}
    }
}
