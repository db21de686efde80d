/*
 * Spawns one random item at the crow's hammer ore drop point with a small random offset, then
 * ends. The item must match a plus-separated tag list and not match an optional exclusion list.
 * The command also ends at once when no item matches.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours.dialogue.actors;
using yaga.code.game.items;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandCrowDropItemWithTags : SequencerCommand
    {
        public void Start()
        {
            Transform subjectTransf = GetSubject(0);
            string tags = GetParameter(1);
            string exclusionTags = GetParameter(2);

            CrossroadCrow entity = subjectTransf.GetComponent<CrossroadCrow>();
            // For example, "ore+rare" gives the tags ore and rare, and empty pieces from
            // "ore++rare" or a trailing plus are dropped.
            TagList tagList = new TagList(tags.Split(new[] { '+' }, StringSplitOptions.RemoveEmptyEntries));
            TagList exclusionTagList = null;
            // When parameter 2 comes back null, the exclusion list stays null and is passed on as
            // null.
            if (exclusionTags != null)
            {
                exclusionTagList = new TagList(exclusionTags.Split(new[] { '+' }, StringSplitOptions.RemoveEmptyEntries));
            }

            IEnumerable<Item> availableItems = Globals.Content.Items.GetItemsWithTags(tagList, exclusionTagList);
            if (availableItems.Count() <= 0)
            {
                Stop();
                return;
            }

            Item drop = availableItems.RandomElement((x, y) => UnityEngine.Random.Range(x, y));

            Vector3 position = entity.DropHammerOrePosition.transform.position + (Vector3)RandomTargetOffset();
            Globals.Instance.GameActions.SpawnItem(drop.Id, position, "crow_drop");
            Stop();
        }

        private Vector2 RandomTargetOffset()
        {
            const float MAX_TARGET_OFFSET = 0.2f;
            // Gives a point within radius 0.2 of the drop position.
            return MAX_TARGET_OFFSET * UnityEngine.Random.insideUnitCircle;
        }
    }
}
