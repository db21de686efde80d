/*
 * Starts dialogue with the spawn point's player once gameplay has begun. A player-spawned event
 * stores the player and arms a flag. The next GAMEPLAY_STARTED persistent event, polled every
 * update, disarms the flag and sends an interaction from the player either to one assigned
 * dialogue or to every dialogue in the parent room whose entity has all the given tags.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.events_enum;
using yaga.code.engine.systems;
using yaga.code.game.behaviours.dialogue;
using yaga.code.game.components;
using yaga.code.game.map_generation;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
	[RequireComponent(typeof(SpawnPoint))]
	public class TriggerDialogueWhenPlayerSpawns : YagaBehaviour
	{
		public DialogueEncounter dialogueToTrigger;

		public TagList dialogueToTriggerByTags;

		private bool triggerOnGameplayStarted = false;

		private Entity playerEntity;
		
		private string UniqueName;

		public override void GetReferences()
		{
			// The instance ID makes the name distinct for each component, so each one processes
			// the persistent event under its own name.
			UniqueName = "TriggerDialogueWhenPSpawns" + GetInstanceID();
			base.GetReferences();
		}

		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);

			if(eventId == Events.PLAYER_ENTITY_SPAWNED)
			{
				this.OnSpawnPointActivated(eventArgs);
			}
		}

		public override void OnUpdate()
		{
			if (Globals.Instance)
			{
				Globals.Instance.Events.ProcessPersistentEvents(YagaBusSystem.TimingEvents.GAMEPLAY_STARTED, UniqueName,
					OnGameplayStarted);
			}

            base.OnUpdate();
        }

		private void OnGameplayStarted(YagaEventArgs eventArgs)
		{
			// Without an earlier spawn event, the gameplay-started callback does nothing.
			if(this.triggerOnGameplayStarted)
			{
				this.triggerOnGameplayStarted = false;

				// An assigned dialogue takes precedence; the tag search runs only when none is
				// set.
				if (dialogueToTrigger != null)
				{
					this.dialogueToTrigger.Entity.PostSelfEvent(Events.INTERACTED_WITH
						, new InteractedWithEventArgs { SourceEntity = playerEntity });
				}
				else if (dialogueToTriggerByTags.Count > 0)
				{
					YagaRoom room = YagaRoom.GetParentRoom(transform);
					DialogueEncounter[] dialogues = room.GetComponentsInChildren<DialogueEncounter>();
					for (int i = 0; i < dialogues.Length; i++)
					{
						DialogueEncounter dial = dialogues[i];
						if (dial.Entity.HasAllTags(dialogueToTriggerByTags))
						{
							dial.Entity.PostSelfEvent(Events.INTERACTED_WITH
								, new InteractedWithEventArgs { SourceEntity = playerEntity });
						}
					}
				}
			}
		}

		private void OnSpawnPointActivated(YagaEventArgs eventArgs)
		{
			EntityRefEventArgs args = eventArgs as EntityRefEventArgs;

			playerEntity = args.entity;

			this.triggerOnGameplayStarted = true;
		}
	}
}
