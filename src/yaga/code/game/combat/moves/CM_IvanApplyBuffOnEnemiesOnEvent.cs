/*
 * On the animation event named EventName, finds enemies within Radius on EnemyLayer around the
 * source and adds BuffToAdd, with a lifetime of BuffLifetime, to at most NrOfEnemies of them.
 */
using UnityEngine;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    internal class CM_IvanApplyBuffOnEnemiesOnEvent : CombatMoveScript
    {
        [Strings.YagaPropertyAttribute(Strings.AnimationEvents.Path)]
        public string EventName;

        [Header("Search radius for enemies")] public float Radius = 10;
        public LayerMask EnemyLayer;

        public int NrOfEnemies = 10;

        public Buff BuffToAdd;
        public float BuffLifetime = 5;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
            
            if (eventName != EventName)
            {
                return;
            }

            var colliders =
                YagaPhysics.GetAllEnemies(sourceEntity.transform.position, Radius, EnemyLayer, out int enemiesFound);

            // Colliders without a BuffHolder are skipped but still use up a slot. Example: 14
            // found with NrOfEnemies 10 checks only the first 10 in the order the helper returns.
            for (int i = 0; i < enemiesFound && i < NrOfEnemies; i++)
            {
                var c = colliders[i];
                

                var component = c.GetComponent<BuffHolder>();
                if (component)
                {
                    component.AddBuff(BuffToAdd, null, BuffLifetime);
                }
            }
        }
    }
}
