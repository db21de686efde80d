/*
 * Plays queued item-transfer animations one after another. GiftItem appends an entry, and a
 * TriggerItemGift event starts the first untriggered one by spawning a world item and posting
 * ItemGift on it. While entries remain, Update triggers the next one whenever the accumulated game
 * time passes AnimationDelay. Each ItemReceived event removes the oldest entry, and once the list
 * empties, timed triggering stops until another TriggerItemGift event arrives. An entry flagged
 * ForceSavePostAnim saves the game 3 seconds after it is triggered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.items;
using yaga.code.game.utils;

namespace yaga.code.game.gameplay
{
    public class TradeAnimation
    {
        /// <summary>
        /// This is set when the entry's world item is spawned, so the entry is not spawned again
        /// while it waits for removal.
        /// </summary>
        public bool WasTriggered;
        public Item Item;
        public Vector2 Position;
        public int SourceID;
        public int TargetID;
        public bool ForceSavePostAnim;
    }

    public class TradeAnimationsStackController : MonoBehaviour
    {
        /// <summary>
        /// This is true from the first trigger until the list is empty, and it gates the timed
        /// chain.
        /// </summary>
        private bool isDuringAnimation = false;
        private float timelapse = 0;
        /// <summary>
        /// This is the game time, in seconds, between consecutive triggers.
        /// </summary>
        public float AnimationDelay = 0.1f;
        /// <summary>
        /// It works first-in first-out: entries are appended at the end and removed at index 0.
        /// </summary>
        private List<TradeAnimation> TradeAnimationsStack;
        private string uniqueName = "TradeAnimationsStackController";

        /// <summary>
        /// This is the first player's entity, refreshed on each trigger; it is the time source for
        /// GetElapsedGameTime.
        /// </summary>
        Entity playerEntity;
        YagaBusSystem.FrameEventCallback ItemReachedDestination_cb;
        YagaBusSystem.FrameEventCallback TriggerAnimation_cb;

        private void Start()
        {
            TradeAnimationsStack = new List<TradeAnimation>();
            ItemReachedDestination_cb = ItemReachedDestination;
            TriggerAnimation_cb = TriggerAnimation;
        }

        private void Update()
        {
            Globals.Instance.Events.ProcessPersistentEvents(GameplayEvents.ItemReceived, uniqueName, ItemReachedDestination_cb);
            Globals.Instance.Events.ProcessPersistentEvents(GameplayEvents.TriggerItemGift, uniqueName, TriggerAnimation_cb);
            TriggerAnimationIfAvialable();
        }
        
        public void GiftItem(string ItemID, Vector2 Position, int SourceID = 0, int TargetID = 0, bool forceSavePostAnim = false)
        {
            // If the lookup yields null, TriggerAnimation sends "item_coin_pickup" as the item id
            // instead.
            Item item = Globals.Content.Items.GetById(ItemID);
            TradeAnimation T = new TradeAnimation();
            T.WasTriggered = false;
            T.Item = item;
            T.Position = Position;
            T.SourceID = SourceID;
            T.TargetID = TargetID;
            T.ForceSavePostAnim = forceSavePostAnim;
            TradeAnimationsStack.Add(T);
        }

        public int ItemsInStack()
        {
            return TradeAnimationsStack.Count;
        }

        /// <summary>
        /// Example: with AnimationDelay 0.1 and frames of 0.04 s, the third frame reaches 0.12 and
        /// triggers; the timer then resets to 0, discarding the extra 0.02.
        /// </summary>
        public void TriggerAnimationIfAvialable()
        {
            if(isDuringAnimation)
            {
                if(TradeAnimationsStack.Count > 0)
                {
                    timelapse += YagaTime.GetElapsedGameTime(playerEntity);
                    if (timelapse > AnimationDelay)
                    {
                        TriggerAnimation();
                        timelapse = 0;
                    }
                }
                else
                {
                    isDuringAnimation = false;
                    timelapse = 0;
                }
            }
        }

        /// <summary>
        /// The event args are ignored; only the first untriggered entry is started, because of the
        /// break.
        /// </summary>
        void TriggerAnimation(YagaEventArgs eventArgs = null)
        {
            if (TradeAnimationsStack.Count > 0)
            {
                for (int i = 0; i < TradeAnimationsStack.Count; i++)
                {
                    if (TradeAnimationsStack[i].WasTriggered == false)
                    {
                        TradeAnimationsStack[i].WasTriggered = true;
                        isDuringAnimation = true;
                        // At least one player must be registered in CurentGameState.
                        playerEntity = Globals.Instance.CurentGameState.Players[0].GetComponent<Entity>();
                        var go = Globals.Content.Items.WorldItemTemplate.Spawn();
                        var worldItemEntity = go.GetComponent<Entity>();
                        worldItemEntity.PostSelfEvent(GameplayEvents.ItemGift, new ItemGiftedEventArgs()
                        {
                            ItemId = TradeAnimationsStack[i].Item != null ? TradeAnimationsStack[i].Item.Id : "item_coin_pickup",
                            Source = TradeAnimationsStack[i].Position,
                            SourceEntityId = TradeAnimationsStack[i].SourceID,
                            DestinationEntityId = TradeAnimationsStack[i].TargetID
                        });

                        if(TradeAnimationsStack[i].ForceSavePostAnim == true)
                        {
                            StartCoroutine(SaveGamePostTrade());
                        }
                        break;
                    }
                }
            }
        }

        IEnumerator SaveGamePostTrade()
        {
            // WaitForSeconds counts scaled time.
            yield return new WaitForSeconds(3f);
            YagaGame.MetaData.GameSaves.SaveCurrentGame(true);
        }


        /// <summary>
        /// The oldest entry is removed whichever item arrived; GameState drains the same event type
        /// under its own consumer name.
        /// </summary>
        void ItemReachedDestination(YagaEventArgs eventArgs)
        {
            if (TradeAnimationsStack.Count > 0)
                TradeAnimationsStack.RemoveAt(0);
        }

    }
}
