/*
 * Debug panel with a tracked player index and three text fields for inventory, hammer and belt
 * items.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using yaga.code.game.behaviours;
using yaga.code.game.gameplay;
using yaga.code.game.scriptableobjects.datatypes;
using yaga.code.game.scriptableobjects;
using yaga.code.game.user_data;
using yaga.code.game.user_data.data;
using yaga.code.game.combat;
using yaga.com.teldafen.xg.code.editor.combatx;
using yaga.code.game.animation;
using System;
using Rewired;
using yaga.code.engine.actions;
using yaga.code.game.utils;
using System.Collections.Generic;
using com.teldafen.xg.code.editor.combatx;
using yaga.code.game.scriptable_objects.narrative;

namespace yaga.code.game.ui
{
    public class DebugPlayerItems : MonoBehaviour
    {
        [Header("Tracked Player")]
        public int playerIndex;

        [Header("UI References")]
        public Text inventoryItemsText;
        public Text hammerItemsText;
        public Text beltItemsText;

        private void Update()
        {
        }

        /// <summary>
        /// Clears the destination, then appends each string followed by Environment.NewLine, so
        /// ["a","b"] gives "a", a newline, "b" and a trailing newline. A null destination is
        /// skipped, and a null source leaves the text empty.
        /// </summary>
        void FillText(List<string> source, Text destination)
        {
            if (destination == null)
            { return; }

            destination.text = string.Empty;

            if (source != null)
            {
                foreach (string s in source)
                {
                    destination.text = destination.text + s + Environment.NewLine;
                }
            }
        }
    }
}
