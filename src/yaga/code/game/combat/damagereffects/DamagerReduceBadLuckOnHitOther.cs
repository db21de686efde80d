using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components.attackdata;
using UnityEngine;

namespace yaga.code.game.combat.damagereffects
{
    
    /// <summary>
    /// Lowers the attacker's bad luck by LuckRestored on every hit.
    /// </summary>
    [CreateAssetMenu(menuName = "Yaga/Damager Effects/Restore Luck")]
    public class DamagerReduceBadLuckOnHitOther : DamagerEffect
    {
        /// <summary>
        /// The stats are cached on the asset after the first hit. Later hits reuse that object only
        /// while the same entity is the source.
        /// </summary>
        private CharacterStats state;

        public float LuckRestored = 1f;

        public override void Apply(Entity target, AttackData attackData, Vector2 direction, AttackValues damageValues)
        {
            if(state == null || state.gameObject != attackData.SourceEntity.gameObject)
            { 
                state = attackData.SourceEntity.GetComponent<CharacterStats>();
            }

            state.DecreaseBadLuck(LuckRestored);
        }
    }
}
