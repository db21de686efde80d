/*
 * Turns gameplay outcomes into player state changes, spawned world items and floating
 * notifications, mostly by posting events or calling the current game's player state. Notification
 * requests are not shown at once: the Show methods put commands in a queue, and Update releases
 * one at a time, spaced by a countdown and with pending money changes merged into one. Items are
 * spawned from a world template and set up through an ItemSpawned event posted to the new entity.
 * A bad luck strike runs in two steps: TriggerBadLuckEvent spawns the lightning effect and sets a
 * guard flag, and the effect later calls BadLuckEventCallback, which decides whether the weapon is
 * lost, applies the penalties and clears the flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.buffs;
using yaga.code.game.enums;
using yaga.code.game.items;
using yaga.code.game.scriptable_objects.narrative;
using yaga.code.game.scriptableobjects;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.ui;
using yaga.code.game.user_data;
using yaga.code.game.user_data.states;
using yaga.code.game.utils;
using yaga.code.game.visual;
using Random = UnityEngine.Random;

namespace yaga.code.game.gameplay
{
	public class GameActions : MonoBehaviour
	{
		/// <summary>
		/// Effect spawned over the target in TriggerBadLuckEvent; its callback runs
		/// BadLuckEventCallback, which applies the strike's results.
		/// </summary>
		public VFXBadLuckLikho VFXBadLuck;
		/// <summary>
		/// Base gap in seconds between two queued notifications; Update shortens it by up to a
		/// quarter while the queue is long.
		/// </summary>
		public float DelayBetweenNotifications = 0.2f;

		/// <summary>
		/// Pending notifications in arrival order, filled by the Show methods and drained one per
		/// interval in Update.
		/// </summary>
		private List<NotificationCommand> notificationCommands = new List<NotificationCommand>();

		private string uniqueName                   = "GameActions";
		/// <summary>
		/// Set by TriggerBadLuckEvent and cleared only when BadLuckEventCallback handles a
		/// BadLuckStrike, so a second strike cannot start while one is still playing out.
		/// </summary>
		private bool   badLuckEventInProgress       = false;
		private string DefaultPickupSoundID         = "event:/SFX/PickUp";
		private string CoinPickupSoundID            = "event:/SFX/PickUpCoin";
		private List<Buff> currentLuckEffects       = new List<Buff>();
		/// <summary>
		/// Countdown to the next notification; it keeps going negative while the queue is empty, so
		/// the next command shows on the first frame after it is queued.
		/// </summary>
		private float lastNotifDuration             = 0f;
		private Entity luckEventTarget              = null;

		private void Update()
		{
			lastNotifDuration -= YagaTime.GetElapsedTime();

			if (notificationCommands.Count > 0 && lastNotifDuration < 0)
			{
				var firstCommand = notificationCommands[0];

				// accumulate these notifications
				if (firstCommand.Type == NotificationType.MoneyChanged)
				{
					// Every later MoneyChanged command is folded into the first and removed. The
					// loop walks backward so that RemoveAt does not shift entries it has not read
					// yet. Index 0 is left to the RemoveAt after the branch. Example: queue [Money
					// +5, Reputation, Money +3, Money -10] gives a total of -2, and the queue
					// becomes [Money, Reputation].
					int totalKopeksToAdd = firstCommand.Kopeks;

					for (int i = notificationCommands.Count - 1; i > 0; i--)
					{
						var otherCommand = notificationCommands[i];
						if (otherCommand.Type == NotificationType.MoneyChanged)
						{
							totalKopeksToAdd += otherCommand.Kopeks;
							notificationCommands.RemoveAt(i);
						}
					}

					// Only an exact total of 1 uses the singular key; -1 and 0 take the plural.
					string currencyKey = totalKopeksToAdd == 1 ? "currency.kopek" : "currency.kopeks";
					var currencyString = LocalizedStrings.GetString(currencyKey);
					// The format gives +5 for 5, -2 for -2 and 0 for 0. A total of zero or less
					// uses the MoneyLost style.
					var totalString = totalKopeksToAdd.ToString("+#;-#;0") + " " + currencyString;
					
					var notifType = totalKopeksToAdd <= 0 ? NotificationType.MoneyLost : NotificationType.MoneyChanged;

					SpawnNotification(firstCommand.Position, notifType, firstCommand.Delay, totalString);
				}
				else
				{
					SpawnNotification(firstCommand.Position, firstCommand.Type, firstCommand.Delay, firstCommand.Values);
				}

				notificationCommands.RemoveAt(0);

				// Mathf.Lerp clamps its factor, so the gap scales from 1.0 of the base with an
				// empty queue down to 0.75 with five or more left. With two left the factor is
				// 0.4, the modifier is 0.9, and the gap is 0.18 s at the default base.
				var modifier = Mathf.Lerp(1.0f, 0.75f, notificationCommands.Count / 5f);
				lastNotifDuration = DelayBetweenNotifications * modifier;
			}
		}

		private void SpawnNotification(UnityEngine.Vector3 position, NotificationType type, float delay, string values)
		{
			// The command has already been taken off the queue, so notifications raised while the
			// UI is hidden are dropped, not delayed.
			if (YagaGame.MetaData.Settings.IsUIHidden)
			{
				// we dont want to spawn notifications when ui is hidden, so we just return
				return;
			}

			GameObject notification = null;
			// Reputation, Baba Yaga influence and bad luck each have their own prefab; every other
			// type uses the default prefab and gets its look from UpdateForNotifType.
			switch (type)
			{
				case NotificationType.ReputationModified:
					notification = Instantiate(Globals.Instance.UIPrefabsLibrary.ReputationModifiedNotificationTemplate);
					break;
				case NotificationType.BabaYagaInfluence:
					notification = Instantiate(Globals.Instance.UIPrefabsLibrary.BabaYagaInfluenceNotificationTemplate);
					break;
				case NotificationType.BadLuckGained:
					notification = Instantiate(Globals.Instance.UIPrefabsLibrary.BadLuckNotificationTemplate);
					break;

				default:
					notification = Instantiate(Globals.Instance.UIPrefabsLibrary.DefaultNotificationTemplate);
					break;
			}

			var notificationComponent = notification.GetComponent<FloatingNotification>();
			// A null value keeps the prefab's own text but is still passed on to
			// UpdateForNotifType.
			if (values != null)
			{
				notificationComponent.Text = values;
			}
			notificationComponent.UpdateForNotifType(type, values);
			notificationComponent.Delay = delay;
			notificationComponent.transform.position = position;
		}

		public void SpawnItemList(List<string> itemIds, Vector3 position, string animation = "drop")
		{
			StartCoroutine(SpawnItemListRoutine(itemIds, position, animation));
		}

		private IEnumerator SpawnItemListRoutine(List<string> itemIds, Vector3 position, string animation = "drop")
		{
			if (itemIds == null || itemIds.Count == 0)
			{
				yield break;
			}

			// Drops are spaced 0.2 s apart unless that would take more than 3 s in total. Example:
			// 20 ids would take 4 s, so the spacing becomes 0.15 s. The count includes empty ids,
			// which are skipped without a wait.
			int itemCount = itemIds.Count;
			float timeBetweenDrops = 0.2f;
			if (itemCount * timeBetweenDrops > 3.0f)
			{
				// 3 seconds for all drops at once
				timeBetweenDrops = 3.0f / itemCount;
			}

			foreach (var item_id in itemIds)
			{
				if (string.IsNullOrEmpty(item_id))
				{
					continue;
				}

				SpawnItem(item_id, position, animation);

				yield return new WaitForSeconds(timeBetweenDrops);
			}
		}

		public void SpawnItem(string item_id, Vector3 position, string animation = "drop")
		{
			// The random offset always points downward (y from -1 to -0.3) with a small sideways
			// spread. The Vector2 becomes a Vector3 with z = 0 when passed to the overload.
			Vector2 rand = new Vector2(Random.Range(-0.5f, 0.5f), Random.Range(-1.0f, -0.3f));
			SpawnItem(item_id, position, rand, animation);
		}

		public void SpawnItem(string item_id, Vector3 position, Vector3 direction, string animation = "drop")
		{
			// Only the generic world item is spawned here. Which item it becomes, where it moves
			// and how it animates are carried in the ItemSpawned event posted to the new entity.
			var go = Globals.Content.Items.WorldItemTemplate.Spawn(position);

			var entity = go.GetComponent<Entity>();
			var args = new ItemSpawnedEventArgs()
			{
				ItemId = item_id,
				Position = position,
				Direction = direction,
				Animation = animation,
			};
			entity.PostSelfEvent((int)YagaEventIds.ItemSpawned, args);
		}

		public void AddGiftItemToQueue(int gifterEntityId, string itemId, int targetEntityId)
		{
			// The item leaves the player's inventory at once and the HUD is refreshed; the
			// receiving entity's side is left to the trade animation controller.
			var gifter = Globals.Instance.EntityStore.GetEntityFromId(gifterEntityId);

			YagaGame.CurrentGame.Player.Inventory.RemoveItem(itemId, gifter);
			Globals.Instance.Events.PostPersistentEvent((int)YagaEventIds.UpdateHUDAll);

			// run animation
			Globals.Instance.TradeAnimationsStackController.GiftItem(itemId, gifter.transform.position, gifterEntityId, targetEntityId);
		}

		public void ShowNotification(Vector3 position, string values = null)
		{
			ShowNotification(position, NotificationType.ItemPasiveReceived, 0f, values);
		}

		public void ShowQuestNotification(string questId, string notificationKey)
		{
			if (YagaGame.Stories.CurrentStory == null)
			{
				return;
			}

			var questDefinition = YagaGame.Stories.CurrentStory.GetQuest(questId);
			if (questDefinition == null)
			{
				return;
			}

			var pos = Globals.Instance.CurentGameState.Players[0].transform;

			string postfix = LocalizedStrings.GetString(notificationKey);

			this.ShowNotification(pos.position, NotificationType.QuestLogReceived, 0.5f, postfix);
		}

		/// <summary>
		/// Pickup items and any type not listed produce no notification. Talisman and Objective
		/// share the passive style, and Ore and Enhancement share the forge style.
		/// </summary>
		public void ShowItemNotification(Vector3 position, Item.ItemType type, float delay, string values)
		{
			switch (type)
			{
				case Item.ItemType.Pickup:
					break;
				case Item.ItemType.Talisman:
					ShowNotification(position, NotificationType.ItemPasiveReceived, delay, values);
					break;
				case Item.ItemType.Magic:
					ShowNotification(position, NotificationType.ItemActiveReceived, delay, values);
					break;
				case Item.ItemType.Objective:
					ShowNotification(position, NotificationType.ItemPasiveReceived, delay, values);
					break;
				case Item.ItemType.Ore:
					ShowNotification(position, NotificationType.ForgeRelatedItemReceived, delay, values);
					break;
				case Item.ItemType.Enhancement:
					ShowNotification(position, NotificationType.ForgeRelatedItemReceived, delay, values);
					break;
			}
		}

		public void ShowItemLostNotification(Vector3 position, Item.ItemType type, float delay, string values)
		{
			switch (type)
			{
				case Item.ItemType.Pickup:
					break;
				case Item.ItemType.Talisman:
					ShowNotification(position, NotificationType.ItemPasiveLost, delay, values);
					break;
				case Item.ItemType.Magic:
					ShowNotification(position, NotificationType.ItemActiveLost, delay, values);
					break;
				case Item.ItemType.Objective:
					ShowNotification(position, NotificationType.ItemPasiveLost, delay, values);
					break;
				case Item.ItemType.Ore:
					ShowNotification(position, NotificationType.ForgeRelatedItemLost, delay, values);
					break;
				case Item.ItemType.Enhancement:
					ShowNotification(position, NotificationType.ForgeRelatedItemLost, delay, values);
					break;
			}
		}

		public void ShowKopekNotification(Vector3 position, int count)
		{
			// Money uses the Kopeks field rather than Values so that Update can add up several
			// pending changes into one number.
			notificationCommands.Add(new NotificationCommand
			{
				Position = position,
				Type = NotificationType.MoneyChanged,
				Delay = 0f,
				Kopeks = count,
			});
		}

		/// <summary>
		/// Every notification request goes through this queue; Update spawns them later, one per
		/// interval.
		/// </summary>
		public void ShowNotification(Vector3 position, NotificationType type, float delay, string values)
		{
			notificationCommands.Add(new NotificationCommand
			{
				Position = position,
				Type = type,
				Delay = delay,
				Values = values,
			});
		}

		public void AddBuff(Entity target, string buff_name)
		{
			var buff = Globals.Content.Buffs.GetById(buff_name);
			AddBuff(target, buff);
		}

		public void AddBuff(Entity target, Buff buff)
		{
			// An unknown buff id resolves to null and is ignored. A non-null buff needs the target
			// to carry a BuffHolder.
			if (buff != null)
			{
				var holder = target.GetComponent<BuffHolder>();
				holder.AddBuff(buff, null);
			}
		}

		public void RemoveItem(Entity target, string item_id, int amount = 1)
		{
			var item = Globals.Content.Items.GetById(item_id);
			// Only an entity tagged "ivan" has its inventory changed and gets a lost notification;
			// the HUD refresh below is posted for any target.
			if (target.HasTag("ivan"))
			{
				// just remove item from the inventory, Player will listen for inventory change and trigger corresponding event
				var inventory = YagaGame.CurrentGame.Player.Inventory;
				inventory.RemoveItem(item_id, target, amount);

				ShowItemLostNotification(target.transform.position, item.Type, 0.0f, $"-{item.DisplayName}");
			}

			Globals.Instance.Events.PostPersistentEvent((int)YagaEventIds.UpdateHUDAll);
		}

		public void ChangeGold(Entity target, int delta)
		{
			target.PostSelfEvent((int)YagaEventIds.CoinsChanged, new CoinsChangedEventArgs
			{
				CoinsDelta = delta
			});
		}

		public void ChangeBodyParts(Entity target, int delta)
		{
			target.PostSelfEvent((int)YagaEventIds.BodyPartsChanged, new BodyPartsChangedEventArgs
			{
				BodyPartsDelta = delta
			});
		}

		public void AddItem(Entity target, string item_id, int source_id = 0)
		{
			var item = Globals.Content.Items.GetById(item_id);
			if (item == null)
			{
				Debug.LogError("item not found: " + item_id);
				return;
			}

			var player = target.GetComponent<PlayerReference>();
			if (player)
			{
				// just add item to the inventory, Player will listen for inventory change and trigger corresponding event
				var inventory = YagaGame.CurrentGame.Player.Inventory;
				// Pickup items are applied at once through item.PickUp and never enter the
				// inventory. Every other type is stored and shown with its type's notification.
				switch (item.Type)
				{
					case Item.ItemType.Pickup:
						// pickup right away 
						item.PickUp(target);
						break;
					default:
						inventory.AddItem(item_id);

						// floating notification for non-pickup items
						ShowItemNotification(target.transform.position, item.Type, 0.0f, item.DisplayName);
						break;
				}
			}

			// play pickup sound for items (specific for coins)
			string pickupSoundId = item.Id.Contains("coin") ? CoinPickupSoundID : DefaultPickupSoundID;

			YagaAudioHelper.TryPlaySoundWithID(pickupSoundId, target.gameObject, true);
			// ItemReceived is posted for any target, not just the player, along with the optional
			// source entity id.
			target.PostSelfEvent((int)YagaEventIds.ItemReceived, new ItemReceivedEventArgs()
			{
				EntityId = target.Id,
				ItemId = item_id,
				SourceEntityId = source_id
			});
		}

		public void RemoveBuff(Entity target, string buff_name)
		{
			var holder = target.GetComponent<BuffHolder>();
			holder.RemoveBuff(buff_name);
		}

		public void AddPerk(Entity target, PersonalCharmDefinition perk)
		{
			var player = target.GetComponent<PlayerReference>();
			if (player)
			{
				var charms = YagaGame.CurrentGame.Player.Charms;
				charms.AddPerk(target, perk);
			}
		}

		public void AddBlessing(Entity target, string charmId)
		{
			if (string.IsNullOrEmpty(charmId))
			{
				return;
			}

			var player = target.GetComponent<PlayerReference>();
			if (player)
			{
				var charms = YagaGame.CurrentGame.Player.Charms;
				var charm  = charms.AddBlessing(target, charmId);
				// A notification is shown only when the charm store returns a charm for the id.
				if (charm != null)
				{
					Globals.Instance.GameActions.ShowNotification(target.transform.position, NotificationType.CharmReceived, 0.0f, charm.GetDisplayName());
				}
			}
		}

		public void RemoveBlessing(Entity target, PersonalCharmDefinition charm)
		{
			var player = target.GetComponent<PlayerReference>();
			if (player)
			{
				var charms = YagaGame.CurrentGame.Player.Charms;
				// The charm's own removal effect runs on the entity before the charm leaves the
				// player's charm list.
				charm.OnRemove(target);
				charms.RemoveBlessing(charm.Id);
			}
		}

		public void AddWorldCharm(WorldCharmDefinition worldCharm)
		{
			Globals.Instance.Events.PostPersistentEvent((int)YagaEventIds.WorldCharmChanged, new WorldCharmArgs()
			{
				worldCharm = worldCharm
			});

			// World charms are not tied to an entity, so the notification appears at the first
			// player's position.
			var pos = Globals.Instance.CurentGameState.Players[0].transform;
			Globals.Instance.GameActions.ShowNotification(pos.position, NotificationType.CharmReceived, 0.0f, worldCharm.GetDisplayName());
		}

		public void ChangeReputation(Entity target, string personalityId, int delta)
		{
			var playerData = YagaGame.CurrentGame.Player.Reputation;
			playerData.ChangeReputation(target, personalityId, delta);

			// The personality id goes in as the notification value, and the 0.3 s delay is stored
			// on the spawned notification.
			ShowNotification(target.transform.position, NotificationType.ReputationModified, 0.3f, personalityId);
		}

		public void TriggerBadLuckEvent(BadLuckEventArgs args)
		{
			if (badLuckEventInProgress)
			{
				return;
			}
			badLuckEventInProgress = true;

			// The strike itself is settled later, when the effect calls BadLuckEventCallback. This
			// method only starts the effect and gives a small camera shake.
			var thunder = VFXBadLuck.Spawn(args.Target.transform);

			YagaEventsHelper.ShakeCamera(ShakeType.Tiny);
			thunder.SetCallback(args, this.BadLuckEventCallback);
		}

		public void BadLuckEventCallback(uint eventId, YagaEventArgs eventArgs)
		{
			// The effect may report other event ids; only BadLuckStrike settles the strike and
			// clears the guard flag.
			if ((YagaEventIds)eventId != YagaEventIds.BadLuckStrike)
			{
				return;
			}

			var args               = eventArgs as BadLuckEventArgs;
			var target             = args.Target;
			var playerData         = YagaGame.CurrentGame.Player;
			var weaponLost         = false;

			// All three checks run, because the non-short-circuit |= keeps going even after an
			// earlier one saves the weapon. So a witch blessing's talisman loss can happen even
			// when the ore already protects the weapon. Despite the name, weaponLost ends up true
			// when the weapon is kept. A missing weapon or missing weapon data counts as kept, so
			// the loss branches below only run with both present.
			var weapon = playerData.Inventory.GetWeapon(args.weaponUniqueId);

			// check ores, enhancements, blessings
			weaponLost |= CanOreSaveWeapon(weapon, playerData);
			weaponLost |= CanEnhancementsSaveWeapon(weapon, playerData);
			weaponLost |= BlessingsSaveWeapon(playerData, args.Target);

			if (!weaponLost)
			{
				// The hammer is removed, its ore drops back into the world, and each forged
				// enhancement that still resolves to an item gets its own Chance100 roll of 15 to
				// drop as well.
				if (args.TriggeringWeapon == WeaponType.Primary)
				{
					playerData.Inventory.RemoveHammer(args.weaponUniqueId, target);
					ShowNotification(target.transform.position, NotificationType.WeaponLost, 0f, LocalizedStrings.GetString("Inventory.LostHammer"));
					Globals.Instance.Events.PostPersistentEvent((int)YagaEventIds.HammerLost);

					SpawnItem(weapon.Data.OreId, target.transform.position);
					if (weapon.Data.ForgedEnhancements != null)
					{
						foreach (var enhancementId in weapon.Data.ForgedEnhancements)
						{
							if (MathHelpers.Chance100(15f))
							{
								var enhancement = Globals.Content.Items.GetById(enhancementId);
								if (enhancement != null)
								{
									SpawnItem(enhancementId, target.transform.position);
								}
							}
						}
					}
				}

				if (args.TriggeringWeapon == WeaponType.Secondary)
				{
					var weaponId = weapon.Data.WeaponId;

					playerData.Inventory.RemoveTool(args.weaponUniqueId, target, 1);

					// specialized notification
					var notificationKey = "Inventory.LostTool";
					// A tool-specific text key such as "Inventory.LostTool.<weaponId>" is tried
					// first. If that key has no localized string, the generic lost-tool text is
					// used.
					if (!string.IsNullOrEmpty(weaponId))
					{
						notificationKey = notificationKey + "." + weaponId;
					}

					if (!LocalizedStrings.TryGetString(notificationKey, out var resultString))
					{
						resultString = LocalizedStrings.GetString("Inventory.LostTool"); // Default notification
					}
					ShowNotification(target.transform.position, NotificationType.WeaponLost, 0.0f, resultString);

					Globals.Instance.Events.PostPersistentEvent((int)YagaEventIds.HammerLost);
					SpawnItem(weapon.Data.OreId, target.transform.position);
					if (weapon.Data.ForgedEnhancements != null)
					{
						foreach (var enhancementId in weapon.Data.ForgedEnhancements)
						{
							if (MathHelpers.Chance100(15f))
							{
								var enhancement = Globals.Content.Items.GetById(enhancementId);
								if (enhancement != null)
								{
									SpawnItem(enhancementId, target.transform.position);
								}
							}
						}
					}
				}
			}
			else
			{
				// A kept weapon still costs 13 to 27 coins (Random.Range with ints excludes 28),
				// plus all loseable equipped talismans and one more random talisman.
				ChangeGold(target, -Random.Range(13, 28));
				LoseSomeTalismans(target);
			}

			// talismans
			playerData.Charms.ClearBlessings(target);

			var stats = target.GetComponent<CharacterStats>();
			stats.ClearBadLuck();

			badLuckEventInProgress = false;

			YagaEventsHelper.ShakeCamera(ShakeType.Medium);
			YagaEventsHelper.ShowBadLuckHint("tutorial.bad_luck.strike", true, (int)BadLuckLevel.Strike); // here it should be 7
		}

		public static void AwardXP(Vector3 sourcePos, float amount)
		{
			// Only the amount is sent; any listener of AwardXP applies it.
			Globals.Instance.Events.PostPersistentEvent((int)YagaEventIds.AwardXP, new QuantityEventArgs()
			{
				Amount = amount
			});
		}

		public static void AwardBadLuck(Vector3 sourcePos, float amount)
		{
			// Posts the amount as an AwardBadLuck event for listeners to apply.
			Globals.Instance.Events.PostPersistentEvent((int)YagaEventIds.AwardBadLuck, new QuantityEventArgs()
			{
				Amount = amount
			});
		}

		public void SetQuestFlag(Transform ivan, string questId, string questState)
		{
			// Forwards to the narrative state; the transform argument is not read here.
			YagaGame.CurrentGame.Narrative.SetQuestFlag(questId, questState);
		}

		public void AddWorldFlag(string id, string state, Transform ivan)
		{
			// Updates the world flag if it already exists, or creates it.
			YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag(id, state);
		}

		// returns true if weapon should not be lost
		private bool BlessingsSaveWeapon(PlayerState playerData, Entity playerEntity)
		{
			// The witch blessing is checked first: it keeps the weapon but costs talismans right
			// away. Svarog keeps it at no cost.
			if (playerData.Charms.HasBlessing("blessing_witch_save_weapons"))
			{
				LoseSomeTalismans(playerEntity);
				return true;
			}

			if (playerData.Charms.HasBlessing("blessing_svarog"))
			{
				return true;
			}

			return false;
		}

		// returns true if weapon should not be lost
		private bool CanOreSaveWeapon(Weapon weapon, PlayerState playerData)
		{
			if (weapon == null)
			{
				return true;
			}
			if (weapon.Data == null)
			{
				return true;
			}

			// Only a weapon forged with "ore_none" is protected by its ore.
			var oreId = weapon.Data.OreId;
			return oreId == "ore_none";
		}

		private bool CanEnhancementsSaveWeapon(Weapon weapon, PlayerState playerData)
		{
			if (weapon == null)
			{
				return true;
			}
			if (weapon.Data == null)
			{
				return true;
			}
			// A flat Chance100 roll of 10 can save any weapon. Otherwise each enhancement that
			// resolves to a definition rolls its own ChanceToSaveWeaponOnBadLuck through Chance01,
			// and the first success ends the search.
			if (MathHelpers.Chance100(10) == true)
			{
				return true;
			}
			
			var allEnhancements = weapon.Data.EnumAllEnhancements();
			foreach (var enhancementId in allEnhancements)
			{
				var enhancement = Globals.Content.Enhancements.GetById(enhancementId);
				if (enhancement != null)
				{
					var chance = enhancement.ChanceToSaveWeaponOnBadLuck;
					if (MathHelpers.Chance01(chance))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <param name="loseEquipped">if true, we remove all equipped talismans first</param>
		/// <param name="extraLoss">amount of extra talismans we want to lose after removing all equipped ones</param>
		private void LoseSomeTalismans(Entity target, bool loseEquipped = true, int extraLoss = 1)
		{
			// Walking backward keeps the remaining indices valid if RemoveItem shortens
			// EquippedTalismans. Talismans marked CannotBeLost are skipped.
			if (loseEquipped)
			{
				for (int i = YagaGame.CurrentGame.Player.Inventory.EquippedTalismans.Count - 1; i >= 0; i--)
				{
					var item = Globals.Content.Items.GetById(YagaGame.CurrentGame.Player.Inventory.EquippedTalismans[i]);
					if (item && item.CannotBeLost == false)
					{
						YagaGame.CurrentGame.Player.Inventory.RemoveItem(YagaGame.CurrentGame.Player.Inventory.EquippedTalismans[i], target);
						this.ShowItemLostNotification(target.transform.position, Item.ItemType.Talisman, 0.0f, $"-{item.DisplayName}");
					}
				}
			}

			if (extraLoss <= 0)
			{
				return;
			}

			// Talismans are read after the equipped ones have been removed, copied, and shuffled
			// in place with a Fisher–Yates pass, so that each loseable talisman is equally likely
			// to go.
			var talismans = YagaGame.CurrentGame.Player.Inventory.GetInventoryItems(Globals.Content, Item.ItemType.Talisman);
			var tempTalismans = new List<Inventory.InventoryItemInfo>();

			foreach (var talisman in talismans)
			{
				tempTalismans.Add(talisman);
			}

			for (int i = 0; i < tempTalismans.Count; i++)
			{
				var temp = tempTalismans[i];
				int randomIndex = UnityEngine.Random.Range(i, tempTalismans.Count);
				tempTalismans[i] = tempTalismans[randomIndex];
				tempTalismans[randomIndex] = temp;
			}

			// Loseable talismans are removed in shuffled order until extraLoss of them are gone.
			// With the default of 1, a single random one is lost. If fewer are loseable, all of
			// them go and the loop ends at the list's end.
			int extraLost = 0;
			for (int i = 0; i < tempTalismans.Count; i++)
			{
				var itemId = tempTalismans[i].ItemId;
				var item = Globals.Content.Items.GetById(itemId);

				if (item)
				{
					if (item.CannotBeLost == false)
					{
						YagaGame.CurrentGame.Player.Inventory.RemoveItem(itemId, target);
						this.ShowItemLostNotification(target.transform.position, item.Type, 0.0f, $"-{item.DisplayName}");
						extraLost += 1;
					}
				}

				if (extraLost == extraLoss)
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// One queued notification request. Money requests carry their delta in Kopeks, and all other
	/// requests carry their text in Values.
	/// </summary>
	class NotificationCommand
	{
		public Vector3 Position;
		public NotificationType Type;
		public float Delay;
		public string Values;
		public int Kopeks; // separate field for kopek delta, so we could accumulate notifications
	}
}
