/*
 * Picks one random item that matches a plus-separated tag list and does not match an optional
 * exclusion list. It spawns that item just below the subject and ends, and it also ends at once
 * when nothing matches.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.items;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandDropItemWithTags : SequencerCommand
    {
        public void Start()
        {
            Transform subjectTransf = GetSubject(0);
            string tags = GetParameter(1);
            string exclusionTags = GetParameter(2);

            // For example, "food+meat" yields two tags, and RemoveEmptyEntries drops blanks such
            // as the one in "food++meat".
            TagList tagList = new TagList(tags.Split(new[] { '+' }, StringSplitOptions.RemoveEmptyEntries));
            TagList exclusionTagList = null;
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

            // Unity's random generator supplies the index range for the pick.
            Item drop = availableItems.RandomElement((x, y) => UnityEngine.Random.Range(x, y));
            // Integer Random.Range excludes the maximum, so the x offset is -1 or 0 and y is one
            // unit down.
            Vector2 offset = new Vector2(UnityEngine.Random.Range(-1, 1), -1f);
            Vector2 pos = (Vector2)subjectTransf.position + offset;
            Globals.Instance.GameActions.SpawnItem(drop.Id, pos, "drop");
            Stop();
        }
    }
}
