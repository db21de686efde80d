/*
 * Spawns the item named in parameter 1 just below the subject's position and ends at once.
 */
using System;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.enums;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandDropItem : SequencerCommand
    {
        public void Start()
        {
            Transform subjectTransf = GetSubject(0);
            string itemName = GetParameter(1);

            // The integer overload of Random.Range excludes its maximum, so x is -1 or 0 and y is
            // always one unit down.
            Vector2 offset = new Vector2(UnityEngine.Random.Range(-1, 1), -1f);
            Vector2 pos = (Vector2)subjectTransf.position + offset;
            Globals.Instance.GameActions.SpawnItem(itemName, pos, "drop");

            Stop();
        }
    }
}
