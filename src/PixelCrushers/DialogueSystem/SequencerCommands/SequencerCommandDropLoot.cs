/*
 * Drops the loot config named by the second parameter at the subject's position, then ends at
 * once.
 */
using System;
using System.Linq;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandDropLoot : SequencerCommand
    {
        public void Start()
        {
            Transform subject = GetSubject(0);
            // Skip(1) drops the subject, which leaves the config id at index 0.
            string[] paramsString = GetParameters().Split(',').Skip(1).ToArray();

            LootDropConfig lootConfig = Globals.Content.LootConfigs.GetById(paramsString[0]);
            lootConfig.DropItems(subject.position);

            Stop();
        }
    }
}
