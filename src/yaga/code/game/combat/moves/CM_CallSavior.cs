/*
 * Calls in a helper when the configured animation event fires. It awards an achievement, spawns
 * the DirectLink prefab at a free spot next to the source, and has its CombatMoves run the named
 * move with a mask of only the Enemy layer and this transform. Free spots are tried one unit up,
 * down, left and right in that order, using a 0.5 radius check against
 * SpanwPositionCollisionLayer. If all four are blocked, the source's own position is used.
 */
using static yaga.code.game.Strings;
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.moves;
using yaga.code.game.scriptableobjects.enemies;
using yaga.code.game.utils;
using UnityEngine.Serialization;

namespace yaga.code.game.combat.moves
{
    public class CM_CallSavior : CombatMoveScript
    {
        public GameObject DirectLink;
        
        [YagaProperty(typeof(Strings.AnimationEvents))]
        public string AnimationEvent;

        /// <summary>
        /// Name and animation passed to ExecuteCombatMove on the spawned object.
        /// </summary>
        [HeaderAttribute("Savior Combat Move")]
        [YagaProperty(typeof(Strings.CombatMoveNames))]
        public string CombatMoveName;
        public string CMAnimationName;

        /// <summary>
        /// Colliders on these layers make a candidate spot unusable.
        /// </summary>
        public LayerMask SpanwPositionCollisionLayer;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
            
            if (eventName == AnimationEvent)
            {
                SpawnSavior();
            }
        }

        private Vector3 GetAvailablePosition()
        {
            
            // The first of the four offsets with no overlapping collider is returned, so up is
            // preferred whenever it is free.
            var hitUp = Physics2D.OverlapCircleAll(sourceEntity.transform.position + Vector3.up, .5f, SpanwPositionCollisionLayer);
            if (hitUp.Length == 0)
            {
                return sourceEntity.transform.position + Vector3.up;
            }
            
            var hitDown = Physics2D.OverlapCircleAll(sourceEntity.transform.position + Vector3.down, .5f, SpanwPositionCollisionLayer);
            if (hitDown.Length == 0)
            {
                return sourceEntity.transform.position + Vector3.down;
            }
            
            var hitLeft = Physics2D.OverlapCircleAll(sourceEntity.transform.position + Vector3.left, .5f, SpanwPositionCollisionLayer);
            if (hitLeft.Length == 0)
            {
                return sourceEntity.transform.position + Vector3.left;
            }
            
            var hitRight = Physics2D.OverlapCircleAll(sourceEntity.transform.position + Vector3.right, .5f, SpanwPositionCollisionLayer);
            if (hitRight.Length == 0)
            {
                return sourceEntity.transform.position + Vector3.right;
            }

            // Fallback when every side is blocked; the helper then spawns on the source itself.
            return sourceEntity.transform.position;
            
        }

        private void SpawnSavior()
        {
            // Awarded each time the event fires, before the spawn.
            YagaGame.CurrentGame.Achievements.AwardAchievement("achievement.boss_helper");
            
            var spawnPos = GetAvailablePosition();

            var directLink = DirectLink.Spawn(spawnPos);
            var combatMoves = directLink.GetComponent<CombatMoves>();
            // Shifting 1 by the layer index builds a single-layer mask: layer 9 would give 512.
            combatMoves.ExecuteCombatMove(CombatMoveName, CMAnimationName, 1 << LayerMask.NameToLayer("Enemy"), transform, true);
        }
    }
}
