/*
 * Gifts one random tag-matched item from the first subject to the second and posts a persistent
 * shopping-succeeded event. Each item's chance of being picked is weighted by its spawn
 * probability. The command ends at once without gifting when no item matches or the weighted pick
 * returns null.
 */
using System;
using System.Linq;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandGiftItemWithTags : SequencerCommand
    {
        private Entity sourceActorEntity;
        private Entity destinationActorEntity;
        private string[] tags;

        public void Start()
        {
            sourceActorEntity = GetSubject(0).GetComponent<Entity>();
            destinationActorEntity = GetSubject(1).GetComponent<Entity>();
            // Unlike the drop commands, this split keeps empty pieces, so "a++b" yields an empty
            // tag between a and b.
            tags = GetParameter(2).Split('+');

            var eligibleItems = Globals.Content.Items.GetItemsWithTags(new TagList(tags)).ToList();

            if (eligibleItems.Count() == 0)
            {
                Stop();
                return;
            }

            var gift = eligibleItems.RandomWeightedElement(x => x.SpawnProbability, (a, b) => UnityEngine.Random.Range(a, b));

            if (gift == null)
            {
                Stop();
                return;
            }

            Globals.Instance.TradeAnimationsStackController.GiftItem(gift.Id, sourceActorEntity.transform.position, sourceActorEntity.Id, destinationActorEntity.Id, false);
            Globals.Instance.Events.PostPersistentEvent((uint)DaemonEvent.Shopping_Succeeded, null);

            Stop();
        }
    }
}
