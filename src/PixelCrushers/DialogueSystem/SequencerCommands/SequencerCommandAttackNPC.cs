/*
 * Makes the subject entity perform one fixed melee combat move aimed at the Enemy layer, and holds
 * the dialogue until that move ends. OnStart puts the second subject on the Enemy layer,
 * subscribes to the subject's events and starts a coroutine that fires the move at the end of the
 * frame. OnSourceEvent waits for the CombatMoveEnded event of that same move, then clears movement
 * input and ends the command. OnEnded unsubscribes.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using yaga.code.engine.sounds;
using PixelCrushers.DialogueSystem;
using UnityEngine.Timeline;
using pelvetix;
using yaga.code.game.utils;
using yaga.code.game.behaviours.cutscenes;
using yaga.code.game.user_data.states;
using yaga.code.game.user_data.data;
using yaga.code.game.behaviours.bodyparts;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.components;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandAttackNPC : SequencerCommandYagaBase
    {
        /// <summary>
        /// Kept so that OnEnded can remove the handler registered in OnStart.
        /// </summary>
        private Entity subjectEntity = null;

        protected override void OnStart()
        {
            SetContinueBehaviour(true, true, false);

            subjectEntity = GetSubject(0).GetComponent<Entity>();
            // Without an Entity there is nothing to attack with, so the command ends before
            // subscribing.
            if (subjectEntity == null)
            {
                EndCommand();
                return;
            }

            Transform target = GetSubject(1);
            // The move below only hits the Enemy layer, so the target is moved onto it first.
            target.gameObject.layer = LayerMask.NameToLayer("Enemy");

            subjectEntity.RegisterForEvents(OnSourceEvent);
            StartCoroutine(ExecuteCombatMove());
        }

        private IEnumerator ExecuteCombatMove()
        {
            yield return new WaitForEndOfFrame();

            CombatMoves cm = subjectEntity.GetComponent<CombatMoves>();
            cm.ExecuteCombatMove("IvanMeleeInstant1", "melee1", (LayerMask)(1 << LayerMask.NameToLayer("Enemy")));
        }

        public void OnSourceEvent(uint eventId, YagaEventArgs eventArgs)
        {
            if ((YagaEntityEvent)eventId != YagaEntityEvent.CombatMoveEnded)
                return;

            CombatMoveEndedEventArgs ce = eventArgs as CombatMoveEndedEventArgs;
            if (ce.Name != "IvanMeleeInstant1")
                return;

            MovementData md = subjectEntity.GetComponent<MovementData>();
            // Zeroing the input direction keeps the attacker from carrying on walking after the
            // move.
            if (md)
                md.InputDirection = Vector2.zero;

            EndCommand();
        }

        protected override void OnEnded()
        {
            if (subjectEntity != null)
                subjectEntity.UnregisterFromEvents(OnSourceEvent);
        }
    }
}
