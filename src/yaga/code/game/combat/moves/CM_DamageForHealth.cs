/*
 * On start, damages up to NrOfEnemies enemies within Radius, then calls the source-only
 * DealPureDamage overload with the same amount. The amount is CurrentWillpower times
 * PercentOfHealth times LuckRatio: willpower 50, 0.2 and luck 1.5 give 15.
 */
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.moves;
using yaga.code.game.scriptableobjects.enemies;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.combat.moves
{
    internal class CM_DamageForHealth : CombatMoveScript
    {
        [Header("Number of affected enemies")]
        public int NrOfEnemies;
        
        [Header("Enemies search radius")]
        public float Radius;
        
        [Header("Amount of health lost")]
        [Range(0f, 1f)]
        public float PercentOfHealth;
        
        public LayerMask EnemyLayer;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
            
            var enemies =
                YagaPhysics.GetAllEnemies(sourceEntity.transform.position, Radius, EnemyLayer, out int count);
            
            var characterStats = sourceEntity.GetComponent<CharacterStats>();
            var luck = characterStats.LuckRatio;
            var damage = characterStats.CurrentWillpower * PercentOfHealth * luck;

            // Bounded by both the found count and NrOfEnemies, so 0 hits nobody; which enemies are
            // hit follows the order GetAllEnemies returns.
            for (int i = 0; i < count && i < NrOfEnemies; i++)
            {
                var entity = enemies[i].GetComponent<Entity>();
                
                CombatRules.DealPureDamage(sourceEntity, entity, damage);
            }
            
            // Always runs, even when no enemies were found.
            CombatRules.DealPureDamage(sourceEntity, damage);
        }
    }
}
