/*
 * Caches the entity's CombatMoves when references are gathered and marks the character as no
 * longer alive when its Destroyed event arrives.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;
using yaga.code.game.behaviours.dialogue.actors;
using yaga.code.game.behaviours.dialogue;
using NodeCanvas.BehaviourTrees;
using yaga.code.engine.UI;
using DG.Tweening;

namespace yaga.code.game.behaviours
{
    public class SamovilaKalinaBehaviour : YagaBehaviour
    {
        private CombatMoves cm;
        /// <summary>
        /// Starts true and only ever goes from true to false, on the Destroyed event; nothing shown
        /// sets it back.
        /// </summary>
        bool isAlive = true;

        public SamovilaKalinaBehaviour() { }

        public override void GetReferences()
        {
            base.GetReferences();
            cm = GetComponent<CombatMoves>();
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            if(eventId == YagaEvents.Destroyed)
            {
                isAlive = false;
            }
        }
    }
}
