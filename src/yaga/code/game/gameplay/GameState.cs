/*
 * Keeps the ordered list of players and reacts to item, weapon and death events for them. OnStart
 * publishes this object as Globals.Instance.CurentGameState and caches one delegate per handler.
 * Each frame OnUpdate drains five persistent event queues under the "game_state" consumer name.
 * The handlers map entity ids to players or entities and then hand the work to GameActions, the
 * player's inventory or the trade animation controller. AddPlayer is the only place shown that
 * fills Players; it gives each player its list position as its index.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.enums;
using yaga.code.game.utils;

namespace yaga.code.game.gameplay {

    public class GameState : YagaSystem
    {
        /// <summary>
        /// A player's position in this list is its player index: AddPlayer passes it to the
        /// PlayerController, and GetPlayerIndex returns it.
        /// </summary>
        public List<PlayerReference> Players;
        
        /// <summary>
        /// Passed as the consumer name on every ProcessPersistentEvents call in OnUpdate.
        /// </summary>
        private const string UniqueName = "game_state";
        /// <summary>
        /// The delegates are created once in OnStart, so OnUpdate passes the same instances every
        /// frame instead of converting a method group into a new delegate on each call.
        /// </summary>
        YagaBusSystem.FrameEventCallback NewWeaponReceived_cb;
        YagaBusSystem.FrameEventCallback ItemReceived_cb;
        YagaBusSystem.FrameEventCallback ItemDrop_cb;
        YagaBusSystem.FrameEventCallback ItemGift_cb;
        YagaBusSystem.FrameEventCallback OnEntityKilled_cb;

        /// <summary>
        /// An empty list returns null without logging, while an out-of-range index logs an error
        /// first; with one player, GetPlayer(1) logs and returns null.
        /// </summary>
        public PlayerReference GetPlayer(int playerIndex = 0)
        {
            if (Players.Count == 0)
            {
                return null;
            }

            if (playerIndex < 0 || playerIndex >= Players.Count)
            {
                YagaDebug.LogError($"Player with index {playerIndex} was not found");
                return null;
            }

            return Players[playerIndex];
        }

        /// <summary>
        /// Player1 is the first enum member, so it casts to 0.
        /// </summary>
        public PlayerReference GetPlayer(PlayerReference.PlayerIndex playerIndex) => GetPlayer((int)playerIndex);
        
        protected override void OnStart()
        {
            base.OnStart();
            // TradeAnimationsStackController reads Players[0] through this global reference.
            Globals.Instance.CurentGameState = this;
            NewWeaponReceived_cb = NewWeaponReceived;
            ItemReceived_cb = ItemReceived;
            ItemDrop_cb = ItemDrop;
            ItemGift_cb = ItemGift;
            OnEntityKilled_cb = OnEntityKilled;
        }
        
        protected override void OnUpdate()
        {
            YagaBusSystem events = Globals.Instance.Events;
            events.ProcessPersistentEvents(EntityEvents.NewWeapon, UniqueName, NewWeaponReceived_cb);
            events.ProcessPersistentEvents(GameplayEvents.ItemReceived, UniqueName, ItemReceived_cb);
            events.ProcessPersistentEvents(GameplayEvents.ItemDrop, UniqueName, ItemDrop_cb);
            events.ProcessPersistentEvents(GameplayEvents.ItemGift, UniqueName, ItemGift_cb);
            events.ProcessPersistentEvents(EntityEvents.DeathCompleted, UniqueName, OnEntityKilled_cb);
        }
        
        /// <summary>
        /// IndexOf returns the first match, so adding a player that is already listed gives it its
        /// earlier index.
        /// </summary>
        public void AddPlayer(PlayerReference player)
        {
            Players.Add(player);
            int playerIndex = Players.IndexOf(player);
            // The PlayerController must be on the same GameObject as the PlayerReference.
            behaviours.PlayerController playerController = player.GetComponent<behaviours.PlayerController>();
            playerController.SetPlayerIndex(playerIndex);
            // The event is posted after the index is set, so listeners such as
            // StaticSceneActivator receive an already configured controller.
            Globals.Instance.Events.PostPersistentEvent(EntityEvents.NewPlayerSpawned, new PlayerRefEventArgs()
            {
                Player = player,
            });
        }

        /// <summary>
        /// DeathCompleted events are drained every frame without any action.
        /// </summary>
        void OnEntityKilled(YagaEventArgs eventArgs)
        {
        }

        /// <summary>
        /// This handler expects the event's EntityId to belong to a listed player.
        /// </summary>
        void NewWeaponReceived(YagaEventArgs eventArgs)
        {
            var newWeaponEvent = eventArgs as NewWeaponReceivedEventArgs;
            int playerIndex = GetPlayerIndex(newWeaponEvent.EntityId);
            var player = Players[playerIndex];
            var entity = player.GetComponent<Entity>();
            // Receiving a weapon makes the player's own entity post BasicAttack to itself.
            entity.PostSelfEvent(EntityEvents.BasicAttack);
            YagaDebug.Log($"{player.Name} received weapon {newWeaponEvent.WeaponName}");
        }

        void ItemReceived(YagaEventArgs eventArgs)
        {
            var itemReceivedEvent = eventArgs as ItemReceivedEventArgs;
            var entity = Globals.Instance.EntityStore.GetEntityFromId(itemReceivedEvent.EntityId);
            Globals.Instance.GameActions.AddItem(entity, itemReceivedEvent.ItemId, itemReceivedEvent.SourceEntityId);
        }
        
        void ItemGift(YagaEventArgs eventArgs)
        {
            var args = eventArgs as ItemInventoryActionEventArgs;
            var entity = Globals.Instance.EntityStore.GetEntityFromId(args.EntityId);
            // The item leaves the current game's single player inventory, with the giving entity
            // passed along.
            var invetory = YagaGame.CurrentGame.Player.Inventory;
            invetory.RemoveItem(args.Item.Id, entity);
            Globals.Instance.Events.PostPersistentEvent(SystemEvents.ItemInventoryStateChanged);
            
            int entityID = args.TargetEntityId;
            // The gift is only queued here; the controller later spawns the world item that moves
            // from the giver's position toward TargetEntityId.
            Globals.Instance.TradeAnimationsStackController.GiftItem(args.Item.Id, entity.transform.position, args.EntityId, entityID);
        }
        
        void ItemDrop(YagaEventArgs eventArgs)
        {
            var args = eventArgs as ItemInventoryActionEventArgs;
            int playerIndex = GetPlayerIndex(args.EntityId);
            var entity = Globals.Instance.EntityStore.GetEntityFromId(args.EntityId);
            var invetory = YagaGame.CurrentGame.Player.Inventory;
            invetory.RemoveItem(args.Item.Id, entity);
            Globals.Instance.GameActions.ShowNotification(entity.transform.position, NotificationType.ItemPasiveLost, 0, args.Item.DisplayName);
            Globals.Instance.Events.PostPersistentEvent(SystemEvents.ItemInventoryStateChanged);
            var player = Players[playerIndex];
            // MovementData supplies both the drop position and, for directed drops, the Facing
            // direction.
            var playerController = player.GetComponent<components.MovementData>();
            if (args.RandomDropDirection)
            {
                Globals.Instance.GameActions.SpawnItem(args.Item.Id, playerController.transform.position, "drop");
            }
            else
            {
                Globals.Instance.GameActions.SpawnItem(args.Item.Id, playerController.transform.position, playerController.Facing, "drop");
            }
        }
        
        
        /// <summary>
        /// Example: with players whose EntityIds are 7 and 9, an id of 9 returns 1 and an id of 5
        /// returns -1.
        /// </summary>
        public int GetPlayerIndex(int entityId)
        {
            PlayerReference playerRef = Players.Find((x) => x.EntityId == entityId);
            if (playerRef == null)
            {
                return -1;
            }

            return Players.IndexOf(playerRef);
        }
        
    }
}
