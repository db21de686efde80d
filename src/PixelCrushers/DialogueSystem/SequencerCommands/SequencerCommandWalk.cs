/*
 * Sequencer command that walks one entity to a named scene object by steering its movement input
 * every frame until it is within 0.2 units. OnStart resolves the subject and target and ends the
 * command at once if either is missing. The coroutine turns off the entity's collider and
 * auto-avoid for the walk and restores them on arrival. OnEnded restores the same state if the
 * command ends early, and the walking flag makes sure this restore runs only once.
 */
using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.behaviours.dialogue.actors;
using yaga.code.game.components;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandWalk : SequencerCommandYagaBase
    {
        private Entity subjectEntity;
        private Transform targetTransform;
        private Collider2D subjectCollider;
        private MoveBehaviour subjectMove;
        private MovementData subjectMovement;
        /// <summary>
        /// True only while the coroutine is steering, so OnEnded knows whether collider, avoidance
        /// and input still need resetting.
        /// </summary>
        private bool walking;

        protected override void OnEnded()
        {
            if (!walking) return;
            walking = false;
            if (subjectMovement != null) subjectMovement.InputDirection = Vector2.zero;
            if (subjectMove != null) subjectMove.AutoAvoid = true;
            if (subjectCollider != null) subjectCollider.enabled = true;
        }

        protected override void OnStart()
        {
            // Keeps the continue button disabled during the walk and continues the conversation on
            // its own when the command ends.
            SetContinueBehaviour(true, true);

            subjectEntity = GetSubject(0).GetComponent<Entity>();
            if (subjectEntity == null)
            {
                EndCommand();
                return;
            }

            // target Entity -> target transform
            targetTransform = GetSubject(1, null);

            // target gameobject -> transform
            string targetName = GetParameter(1);
            // Parameter 1 names the target object, and the walk moves toward that object's
            // transform; if no object has that name, the command ends without moving.
            GameObject targetGO = GameObject.Find(targetName);
            if (targetGO == null)
            {
                EndCommand();
                return;
            }
            targetTransform = targetGO.transform;

            // start the move
            StartCoroutine(ForceMoveEntity());
        }

        private IEnumerator ForceMoveEntity()
        {
            // The collider and movement fields are filled here rather than in OnStart, so OnEnded
            // only resets what a started walk changed.
            var c = subjectCollider = subjectEntity.GetComponent<Collider2D>();
            walking = true;
            if (c)
            {
                c.enabled = false;
            }
            
            MovementData movementData = subjectEntity.GetComponent<MovementData>();
            MoveBehaviour mb = subjectEntity.GetComponent<MoveBehaviour>();
            subjectMove = mb;
            subjectMovement = movementData;
            mb.AutoAvoid = false;
            
            // The target position is read once, so the subject heads for where the target stood
            // when the walk began, even if the target moves later.
            Vector2 targetPos = targetTransform.position;
            Vector2 diff = targetPos - (Vector2)subjectEntity.transform.position;
            // For example, from 3 units away the subject is steered each frame until the gap falls
            // to 0.2 units or less.
            while (diff.magnitude > 0.2f)
            {
                movementData.AnimationTranslationFlag = 1;
                movementData.InputDirection = diff.normalized;

                diff = targetPos - (Vector2)subjectEntity.transform.position;
                yield return null;
            }
            // Clears the input so the subject stops instead of keeping its last direction.
            movementData.InputDirection = Vector2.zero;
            mb.AutoAvoid = true;
            
            if (c)
            {
                c.enabled = true;
            }
            walking = false;

            EndCommand();
        }
    }
}
