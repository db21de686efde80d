namespace yaga.code.game.behaviours
{
	using yaga.code.engine;
	using yaga.code.game.combat;
	using yaga.code.game.utils;
	using yaga.code.game.managers.animationState;
	using yaga.code.game.items;
	using yaga.code.engine.renderer;
	using System.Collections.Generic;
	using UnityEngine;
	using System.Linq;
	using Spine.Unity;
	using yaga.code.game.enums;
	using System;
	using Spine;

	/// <summary>
	/// Manages the dropping of items based on what choice the player makes (kill or spare) and also shows/hides the dialogues for getting these choices.
	/// </summary>
	public class BukavacDeathBehaviour : YagaBehaviour
	{
		// Set the dialogue encounter in this to enable the dialogue 
		public GameObject DialogueEncounter;

		[Header("List of drops on Spare")]
		public ItemDropProbability[] OnSpareItems;

		[Header("List of drops on Kill")]
		public ItemDropProbability[] OnKillItems;

		private BukavacChoice bukavacChoice = BukavacChoice.NotTaken;
		private const string UniqueName = "BukavacDeathBehaviour";
		public override void OnUpdate()
		{
			base.OnUpdate();

			// Kill and spare choices arrive as persistent events, polled every frame under this
			// unique name.
			Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.BukavacKilled, UniqueName, OnUserSelectedKill);
			Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.BukavacSpared, UniqueName, OnUserSelectedSpare);
		}

		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);
			if (eventId != Events.MESSAGE_TIMELINE_ANIMATION_EVENT)
			{
				return;
			}

			// handle animations behavior here.
			var args = eventArgs as AnimationEventArgs;
			// Only a spare removes the creature, and only once its success animation completes.
			if(args.AnimationName == "yield_success" && args.AnimationEvent == CachedAnimationState.EventComplete && bukavacChoice == BukavacChoice.Spare)
			{
				this.gameObject.Recycle();
			}
		}

		private void OnUserSelectedSpare(YagaEventArgs eventArgs)
		{
			YagaEventsHelper.ChangeAnimation(this.entity, "yield_success", false);
			this.bukavacChoice = BukavacChoice.Spare;
			var args = eventArgs as InteractedWithEventArgs;
			Globals.Instance.GameActions.AddWorldFlag("bukavac_encounter", "spared", args.SourceEntity.transform);

			Globals.Instance.GameActions.ShowNotification(Globals.Instance.CurentGameState.Players[0].transform.position, NotificationType.QuestLogReceived, 0f, string.Format(LocalizedStrings.GetString("Notification.WillRemember"), "Bukavak"));
			this.TrySpawnAnItem(this.OnSpareItems);
		}

		private void OnUserSelectedKill(YagaEventArgs eventArgs)
		{
			YagaEventsHelper.ChangeAnimation(this.entity, "yield_failure", false);
			this.bukavacChoice = BukavacChoice.Kill;
			var args = eventArgs as InteractedWithEventArgs;
			Globals.Instance.GameActions.AddWorldFlag("bukavac_encounter", "killed", args.SourceEntity.transform);
			TrySpawnAnItem(this.OnKillItems);
		}

		/// <summary>
		/// Spawns item base on the probability in params
		/// </summary>
		/// <param name="items"> array of ItemDropProbability objects that hold the tags and the probability</param>
		private void TrySpawnAnItem(ItemDropProbability[] items)
		{
			// Each entry rolls independently, so several items can drop, or none at all.
			for (int i = 0; i < items.Length; i++)
			{
				//get random 
				var itemProbability = UnityEngine.Random.Range(0,100);
				//spawn item
				if(itemProbability <= items[i].DropProbability)
				{
					// One item is picked uniformly among those matching the tags. An empty match
					// leaves no valid index.
					List<Item> itemsFilter = Globals.Content.Items.GetItemsWithTags(items[i].RequiredTags).ToList<Item>();
					int itemIndex = UnityEngine.Random.Range(0, itemsFilter.Count);
					Globals.Instance.GameActions.SpawnItem(itemsFilter[itemIndex].Id, this.transform.position, "drop");
				}
			}
		}

		private void EnableDialogue()
		{
			DialogueEncounter.SetActive(true);
		}
	}
}
