/*
 * Ties the player character to the global event bus and applies bus and self events to its stats
 * and shared game data. Each update drains six persistent bus queues under a per-instance name. XP
 * and bad-luck awards and resets go to CharacterStats, and revive requests are remembered until
 * the next gameplay start. Self events change the global coin and body-part counts and refresh the
 * item UI, and the end of the death animation posts PlayerDied. GetReferences must run first,
 * because it builds the name and the cached callbacks that OnUpdate hands to the bus.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.enums;
using yaga.code.game.gameplay;
using yaga.code.game.scriptableobjects;
using yaga.code.game.user_data;
using yaga.code.game.utils;
using PixelCrushers.DialogueSystem;
using yaga.code.game.aspects;
using PixelCrushers.DialogueSystem.Articy;
using yaga.code.engine.systems;

namespace yaga.code.game.behaviours
{
	internal class PlayerCharacter : YagaBehaviour
	{
		[HideInInspector]
		public CombatEncounter CurrentCombatEncounter;

		private CharacterState state;
		private CharacterStats stats;
		private string uniqueName;
		private bool shouldReviveOnGameplayStart;
		/// <summary>
		/// The delegates are created once in GetReferences and reused every frame, so OnUpdate does
		/// not allocate a new callback per queue per frame.
		/// </summary>
		private YagaBusSystem.FrameEventCallback HandlePlayersReviveRequest_cb;
		private YagaBusSystem.FrameEventCallback HandleGameplayStart_cb;
		private YagaBusSystem.FrameEventCallback HandleXPGain_cb;
		private YagaBusSystem.FrameEventCallback ResetXP_cb;
		private YagaBusSystem.FrameEventCallback ResetBadLuck_cb;
		private YagaBusSystem.FrameEventCallback HandleBadLuckGain_cb;

		public PlayerCharacter()
		{
		}

		public override void GetReferences()
		{
			shouldReviveOnGameplayStart = false;
			// uniqueName is still null here and concatenates as empty, so entity 7 gets
			// "PlayerCharacter__7". This name identifies the instance to ProcessPersistentEvents.
			uniqueName = "PlayerCharacter_" + uniqueName + "_" + EntityId;
			base.GetReferences();
			this.state = base.GetComponent<CharacterState>();
			this.stats = base.GetComponent<CharacterStats>();
			this.HandlePlayersReviveRequest_cb = new YagaBusSystem.FrameEventCallback(HandlePlayersReviveRequest);
			this.HandleGameplayStart_cb = new YagaBusSystem.FrameEventCallback(HandleGameplayStart);
			this.HandleXPGain_cb = new YagaBusSystem.FrameEventCallback(HandleXPGain);
			this.ResetXP_cb = new YagaBusSystem.FrameEventCallback(ResetXP);
			this.ResetBadLuck_cb = new YagaBusSystem.FrameEventCallback(ResetBadLuck);
			this.HandleBadLuckGain_cb = new YagaBusSystem.FrameEventCallback(HandleBadLuckGain);
		}

		public override void OnUpdate()
		{
			base.OnUpdate();
			// Guards against Globals.Instance being null; when it is null, nothing is processed
			// this frame.
			bool flag = Globals.Instance != null;
			if (flag)
			{
				YagaBusSystem events = Globals.Instance.Events;
				// Revive requests are handled before GameplayStart, so when both are delivered in
				// one frame, the start handler already sees the flag.
				events.ProcessPersistentEvents(YagaEvents.RevivePlayersOnNextGameplayStart, uniqueName, HandlePlayersReviveRequest_cb);
				events.ProcessPersistentEvents(YagaEvents.GameplayStart, uniqueName, HandleGameplayStart_cb);
				events.ProcessPersistentEvents(YagaEvents.AwardXP, uniqueName, HandleXPGain_cb);
				events.ProcessPersistentEvents(YagaEvents.ResetXP, uniqueName, ResetXP_cb);
				events.ProcessPersistentEvents(YagaEvents.ResetBadLuck, uniqueName, ResetBadLuck_cb);
				events.ProcessPersistentEvents(YagaEvents.AwardBadLuck, uniqueName, HandleBadLuckGain_cb);
			}
		}

		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);
			switch (eventId)
			{
			case YagaEvents.CoinsChanged:
				this.HandleCoinsChanged(eventArgs);
				break;
			case YagaEvents.AnimationEvent:
				HandleAnimationEvent(eventArgs);
				break;
			case YagaEvents.BodyPartsChanged:
				HandleBodyPartsChanged(eventArgs);
				break;
			}
		}

		private void HandleAnimationEvent(YagaEventArgs eventArgs)
		{
			AnimationEventArgs animationEventArgs = eventArgs as AnimationEventArgs;
			// Only the Complete event of the death animation posts PlayerDied, carrying this
			// object's PlayerReference; all other animation events do nothing.
			if (animationEventArgs.AnimationName == "death" && animationEventArgs.AnimationEvent == "Complete")
			{
				YagaBusSystem events = Globals.Instance.Events;
				uint eventId = YagaEvents.PlayerDied;
				PlayerRefEventArgs playerRefEventArgs = new PlayerRefEventArgs();
				playerRefEventArgs.Player = base.GetComponent<PlayerReference>();
				events.PostPersistentEvent(eventId, playerRefEventArgs);
			}
		}

		private void HandleXPGain(YagaEventArgs eventArgs)
		{
			QuantityEventArgs quantityEventArgs = eventArgs as QuantityEventArgs;
			// Payloads that are not QuantityEventArgs are ignored instead of throwing.
			if (quantityEventArgs == null)
			{
				return;
			}
			this.stats.AddXP(quantityEventArgs.Amount);
		}

		private void HandleBadLuckGain(YagaEventArgs eventArgs)
		{
			QuantityEventArgs quantityEventArgs = eventArgs as QuantityEventArgs;
			if (quantityEventArgs == null)
			{
				return;
			}
			this.stats.IncreaseBadLuck(quantityEventArgs.Amount, "Undefined");
		}

		private void ResetXP(YagaEventArgs eventArgs)
		{
			this.stats.ClearXP();
		}

		private void ResetBadLuck(YagaEventArgs eventArgs)
		{
			this.stats.ClearBadLuck();
		}

		private void HandleBodyPartsChanged(YagaEventArgs eventArgs)
		{
			BodyPartsChangedEventArgs bodyPartsChangedEventArgs = eventArgs as BodyPartsChangedEventArgs;
			int bodyPartsDelta = bodyPartsChangedEventArgs.BodyPartsDelta;
			// The delta is applied first and the total is clamped afterwards: 2 parts with a delta
			// of -5 end at 0. The full -5 is still reported to SpendCurrency.
			YagaGame.CurrentGame.Player.NrOfBodyParts += bodyPartsDelta;
			if (bodyPartsDelta < 0)
			{
				YagaGame.CurrentGame.Achievements.SpendCurrency(0, bodyPartsDelta);
			}
			if (YagaGame.CurrentGame.Player.NrOfBodyParts < 0)
			{
				YagaGame.CurrentGame.Player.NrOfBodyParts = 0;
			}

			// The singular key is used only for exactly +1, so -1 gets the plural. The format
			// prints "+3", "-2" or "0".
			var bodyPartsText = bodyPartsDelta == 1 ? "currency.bodypart" : "currency.bodyparts";
			var bodyParts = LocalizedStrings.GetString(bodyPartsText, false, 0);
			Globals.Instance.GameActions.ShowNotification(this.transform.position, NotificationType.ItemPasiveReceived, -0.5f, bodyPartsDelta.ToString("+#;-#;0") + " " + bodyParts);
			Globals.Instance.Events.PostPersistentEvent(YagaEvents.UpdateItemsUIDisplay, null);
		}

		private void HandleCoinsChanged(YagaEventArgs eventArgs)
		{
			CoinsChangedEventArgs coinsChangedEventArgs = eventArgs as CoinsChangedEventArgs;
			// The old balance is kept so the notification shows the real, clamped change. For
			// example, 3 coins with a delta of -5 end at 0 and show -3; a zero change shows no
			// coin notification.
			int nrOfCoins = YagaGame.CurrentGame.Player.NrOfCoins;
			int coinsDelta = coinsChangedEventArgs.CoinsDelta;
			YagaGame.CurrentGame.Player.NrOfCoins += coinsDelta;
			if (coinsDelta < 0)
			{
				// The unclamped delta is reported as spent coins, as with body parts.
				YagaGame.CurrentGame.Achievements.SpendCurrency(coinsDelta, 0);
			}
			if (YagaGame.CurrentGame.Player.NrOfCoins < 0)
			{
				YagaGame.CurrentGame.Player.NrOfCoins = 0;
			}
			int num2 = YagaGame.CurrentGame.Player.NrOfCoins - nrOfCoins;
			if (num2 != 0)
			{
				Globals.Instance.GameActions.ShowKopekNotification(this.transform.position, num2);
			}
			Globals.Instance.Events.PostPersistentEvent(YagaEvents.UpdateItemsUIDisplay, null);
		}

		private void HandleGameplayStart(YagaEventArgs args)
		{
			if (this.shouldReviveOnGameplayStart)
			{
				// Clearing the flag after reviving keeps later gameplay starts from reviving again
				// until a new request arrives.
				this.state.Revive(0.5f);
				shouldReviveOnGameplayStart = false;
			}
		}

		private void HandlePlayersReviveRequest(YagaEventArgs args)
		{
			// Only sets a flag; the revive waits for the next GameplayStart. Several requests
			// before that start still give a single revive.
			this.shouldReviveOnGameplayStart = true;
		}
	}
}
