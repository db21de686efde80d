/*
 * Raises the player's bad luck from three sources and, once bad luck passes a threshold, may fire
 * a weapon-breaking bad-luck event. While enabled through SetUpdateBadLuckFromBlessing and no
 * dialogue is running, OnUpdate adds a charge per blessing every interval of game time. Self
 * events for hammer triggers add a fixed amount per trigger type, while hits and secondary-weapon
 * combat moves only roll the chance. Every path ends in TryTriggerBadLuckEvent, which reads the
 * ratio from the CharacterStats fetched in GetReferences, so GetReferences must run before any
 * update or event arrives.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using yaga.code.game.enums;
using yaga.code.game.scriptableobjects;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.user_data;
using yaga.code.game.utils;
using yaga.code.engine;
using yaga.code.engine.blackboards;
using yaga.code.game.aspects;

namespace yaga.code.game.behaviours
{
	public class PlayerBadLuckController : YagaBehaviour
	{
		public enum BadLuckTriggerType
		{
			HammerEffect,
			HammerCall,
			HammerCallPerSecond
		}

		/// <summary>
		/// Bad-luck ratio above which the break roll starts; it is also passed in the event args as
		/// InitialBreakWeaponRatio.
		/// </summary>
		public float BreakWeaponBadLuckRatio = 0.75f;
		public float BlessingsUpdateInterval = 5f;
		public float BadLuckCostPerBlessing = 0.5f;
		public float BadLuckPerHammerCall = 3f;
		public float BadLuckPerHammerCallPerSecond = 1f;
		public float BadLuckPerHammerEffect = 1f;

		/// <summary>
		/// Counts down in the entity's game time. When it drops below zero, the blessing charge is
		/// applied and the timer resets to BlessingsUpdateInterval; it starts at zero, so the first
		/// enabled tick with elapsed time charges at once.
		/// </summary>
		private float blessingsUpdateTimer;
		/// <summary>
		/// Decremented with GetElapsedTime rather than the entity's game time, so the 600-unit hint
		/// cooldown runs on a different clock from the charge timer.
		/// </summary>
		private float timeToNextBadLuckHint;
		private CharacterStats playerStats;
		private bool updateBadLuckFromBlessings;

		public override void GetReferences()
		{
			base.GetReferences();
			this.playerStats = base.GetComponent<CharacterStats>();
		}

		public override void OnUpdate()
		{
			UpdateBadLuckFromBlessings();
			base.OnUpdate();
		}

		public void SetUpdateBadLuckFromBlessing(bool value)
		{
			updateBadLuckFromBlessings = value;
		}

		private void ShowBadLuckNotification()
		{
			Globals.Instance.GameActions.ShowNotification(base.transform.position, NotificationType.BadLuckGained, 0f, string.Empty);
		}

		private void UpdateBadLuckFromBlessings()
		{
			if (!updateBadLuckFromBlessings)
			{
				return;
			}
			// During conversations both timers freeze, because the decrements below are skipped as
			// well.
			if (DialogueManager.isConversationActive)
			{
				return;
			}
			blessingsUpdateTimer -= YagaTime.GetElapsedGameTime(entity);
			timeToNextBadLuckHint -= YagaTime.GetElapsedTime();
			if (blessingsUpdateTimer < 0f)
			{
				blessingsUpdateTimer = BlessingsUpdateInterval;
				int blessingsCount = YagaGame.CurrentGame.Player.Charms.BlessingsCount;
				// Example: 3 blessings at the default cost of 0.5 add 1.5 bad luck every 5 game
				// seconds. With no blessings num is 0, so no notification or hint is shown.
				float num = blessingsCount * BadLuckCostPerBlessing;
				if (num > 0f)
				{
					playerStats.IncreaseBadLuck(num, "Undefined");
					ShowBadLuckNotification();
					// The hint appears at most once per cooldown and only on a tick that actually
					// added bad luck; the timer starts at zero, so the first such tick shows it.
					if (timeToNextBadLuckHint < 0f)
					{
						YagaEventsHelper.ShowBadLuckHint("tutorial.bad_luck.blessing", true, 5);
						timeToNextBadLuckHint = 600f;
					}
				}
			}
		}

		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);
			// Only HasHitOther, CombatMoveStarted and TryTriggerBadLuck do anything; the others are ignored.
			switch (eventId)
			{
			case YagaEvents.HasHitOther:
				HasHitOtherHandler(eventArgs);
				return;
			case YagaEvents.RemoveStunState:
				break;
			case YagaEvents.FearedEvent:
				break;
			default:
				switch (eventId)
				{
				case YagaEvents.CombatMoveStarted:
					OnCombatMoveStarted(eventArgs);
					return;
				case YagaEvents.HurtboxChanged:
					break;
				default:
					if (eventId == YagaEvents.TryTriggerBadLuck)
					{
						TryTriggerBadLuck(eventArgs);
						return;
					}
					break;
				}
				break;
			}
		}

		/// <summary>
		/// The cast has no null check, so a TryTriggerBadLuck event must carry
		/// BadLuckTriggerEventArgs.
		/// </summary>
		private void TryTriggerBadLuck(YagaEventArgs eventArgs)
		{
			BadLuckTriggerEventArgs badLuckTriggerEventArgs = eventArgs as BadLuckTriggerEventArgs;
			PlayerBadLuckController.BadLuckTriggerType triggerType = badLuckTriggerEventArgs.triggerType;
			if (triggerType != PlayerBadLuckController.BadLuckTriggerType.HammerEffect)
			{
				if (triggerType != PlayerBadLuckController.BadLuckTriggerType.HammerCall)
				{
					if (triggerType == PlayerBadLuckController.BadLuckTriggerType.HammerCallPerSecond)
					{
						// Scaled by this frame's game time so the amount accrues per second: at 1
						// per second, a 0.016 s frame adds 0.016. Unlike HammerCall, no
						// notification is shown.
						float amount = BadLuckPerHammerCallPerSecond * YagaTime.GetElapsedGameTime(entity);
						playerStats.IncreaseBadLuck(amount, "Undefined");
						TryTriggerBadLuckEvent(WeaponType.Primary);
					}
				}
				else
				{
					playerStats.IncreaseBadLuck(BadLuckPerHammerCall, "Undefined");
					ShowBadLuckNotification();
					TryTriggerBadLuckEvent(WeaponType.Primary);
				}
			}
			else
			{
				playerStats.IncreaseBadLuck(BadLuckPerHammerEffect, "Undefined");
				TryTriggerBadLuckEvent(WeaponType.Primary);
			}
		}

		/// <summary>
		/// Hits add no bad luck themselves; they only roll the break chance for the weapon type
		/// that hit.
		/// </summary>
		private void HasHitOtherHandler(YagaEventArgs eventArgs)
		{
			HitResultsEventArgs hitResultsEventArgs = eventArgs as HitResultsEventArgs;
			TryTriggerBadLuckEvent(hitResultsEventArgs.WeaponType);
		}

		private void TryTriggerBadLuckEvent(WeaponType weapontype)
		{
			if (this.playerStats.BadLuckRatio > this.BreakWeaponBadLuckRatio)
			{
				// The chance rises from 0.2 just above the threshold by 1 per 0.25 of ratio. With
				// ratio 0.8 and threshold 0.75, the chance is 0.2 + 0.05 / 0.25 = 0.4; ratio 0.95
				// gives 1.0.
				float num = 0.2f + (this.playerStats.BadLuckRatio - this.BreakWeaponBadLuckRatio) / 0.25f;
				if (MathHelpers.Chance01(num))
				{
					Inventory inventory = YagaGame.CurrentGame.Player.Inventory;
					// Stays null when the slot is empty, has no Data, or the type is neither
					// Primary nor Secondary; the event is still triggered with a null id.
					string weaponUniqueId = null;
					if (weapontype == WeaponType.Primary)
					{
						Weapon equippedHammer = inventory.EquippedHammer;
						if (equippedHammer != null && equippedHammer.Data != null)
						{
							weaponUniqueId = equippedHammer.Data.UniqueId;
						}
					}
					if (weapontype == WeaponType.Secondary)
					{
						Weapon equippedTool = inventory.EquippedTool;
						if (equippedTool != null && equippedTool.Data != null)
						{
							weaponUniqueId = equippedTool.Data.UniqueId;
						}
					}
					Globals.Instance.GameActions.TriggerBadLuckEvent(new BadLuckEventArgs
					{
						Target = this.entity,
						TriggeringWeapon = weapontype,
						weaponUniqueId = weaponUniqueId,
						InitialBreakWeaponRatio = this.BreakWeaponBadLuckRatio,
						TargetStats = this.playerStats
					});
				}
			}
		}

		/// <summary>
		/// Primary-weapon combat moves are ignored here; only Secondary moves roll the chance.
		/// </summary>
		private void OnCombatMoveStarted(YagaEventArgs eventArgs)
		{
			CombatMoveEventArgs combatMoveEventArgs = eventArgs as CombatMoveEventArgs;
			if (combatMoveEventArgs.Settings.WeaponType == WeaponType.Secondary)
			{
				TryTriggerBadLuckEvent(WeaponType.Secondary);
			}
		}
	}
}
