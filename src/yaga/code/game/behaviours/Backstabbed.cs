/*
 * Makes a character react once to a hit from the matching side. It runs a named combat move,
 * applies a timed stun effect and withholds the Stunned lifecycle state until that move ends. The
 * isStabbed flag gates the reaction, so further hits are ignored until COMBAT_MOVE_ENDED for the
 * same move name resets it.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.components;
using yaga.code.game.utils;
using NodeCanvas.Framework;

namespace yaga.code.game.behaviours
{
    class Backstabbed : YagaBehaviour
    {
        [Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
        public string CombatMoveName = string.Empty;

        private bool isStabbed;
        private CharacterState charState;

        public float StunDuration = 4f;

        public Backstabbed()
        {
            
        }


        public override void GetReferences()
        {
            base.GetReferences();

            charState = GetComponent<CharacterState>();
        }


        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            if (eventId == EventIds.ENEMY_HIT)
            {
                OnHit(eventArgs);
            }

            if (eventId == EventIds.COMBAT_MOVE_ENDED)
            {
                OnCombatMoveEnded(eventArgs);
            }
        }


        void OnCombatMoveEnded(YagaEventArgs eventArgs)
        {
            var endArgs = eventArgs as CombatMoveEndedEventArgs;
            if (endArgs.Name == CombatMoveName)
            {
                isStabbed = false;
                // Restores the Stunned state that was removed when the move started, re-arming the
                // reaction.
                charState.AddToAvailableStates(LifecycleState.Stunned);
            }           
        }

        private void OnHit(YagaEventArgs eventArgs)
        {
            var args = eventArgs as HitResultsEventArgs;
            // Hits that deal no damage and characters with no willpower left do not react.
            if (args.DamageTaken <= 0)
            {
                return;
            }

            var stats = GetComponent<CharacterStats>();
            if (stats.CurrentWillpower <= 0)
            {
                return;
            }

            Vector2 encounterPos = args.DirectionOfAttack;
            MovementData move = GetComponent<MovementData>();

            // Reacts only when the attack direction's x has the same sign as the facing x.
            // Mathf.Sign treats 0 as positive, so facing x 0 and attack x 0.4 match, while a zero
            // attack vector never reacts.
            if (Mathf.Sign(move.Facing.x) != Mathf.Sign(encounterPos.x) || encounterPos == Vector2.zero)
            {
                return;
            }

            if (!isStabbed)
            {
                Blackboard blackboard = GetComponent<Blackboard>();
                // The combat move uses the layer stored on this character's blackboard under
                // "target_layer".
                LayerMask layer = blackboard.GetValue<LayerMask>("target_layer");

                CombatMoves cm = GetComponent<CombatMoves>();
                cm.ExecuteCombatMove(CombatMoveName, "stunned", layer);
                isStabbed = true;
                // Removing Stunned from available states while the move runs keeps the character
                // from entering it again until OnCombatMoveEnded adds it back.
                charState.RemoveFromAvailableStates(LifecycleState.Stunned);

                Globals.Instance.Events.PostPersistentEvent(EventIds.APPLY_STATUS_EFFECT,
                new StatusEffectEventArgs
                {
                    EffectName = "stunned",
                    Duration = StunDuration,
                    Entity = entity
                });
            }
        }
    }
}
