/*
 * Lets hits interrupt Irina's channeling: a Hit during the "SamovilaIrinaChanneling" move starts
 * the "Staggered" move with its stagger animation. Hits during any other move, or during no move,
 * do nothing here.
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
    public class SamovilaIrinaBehaviour : YagaBehaviour
    {
        private CombatMoves cm;

        public SamovilaIrinaBehaviour() { }

        public override void GetReferences()
        {
            base.GetReferences();
            cm = GetComponent<CombatMoves>();
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            if(eventId == YagaEvents.Hit)
            {
                // cm is null if GetReferences has not run or there is no CombatMoves component;
                // the hit is then ignored.
                if (cm == null)
                {
                    return;
                }
                if (cm.ActiveCombatMove != null && cm.ActiveCombatMove.Settings.Name == "SamovilaIrinaChanneling")
                {
                    cm.ExecuteCombatMove("Staggered", "stagger_during_channeling");
                }

            }
        }
    }
}
