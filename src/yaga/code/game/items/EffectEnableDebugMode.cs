/*
 * Equipping enables the CombatDebugSystem on the scene object named "entity_systems" and
 * unequipping disables it. If either the object or the component is missing, nothing happens.
 */
using yaga.code.engine;
using UnityEngine;
using yaga.code.game.entitysystems;

namespace yaga.code.game.items
{
    public class EffectEnableDebugMode : ItemEffect
    {
        public override void OnEquip(Entity targetEntity)
        {
            base.OnEquip(targetEntity);
            EnableCombatDebugSystem(true);
        }

        public override void OnUnequip(Entity targetEntity)
        {
            base.OnUnequip(targetEntity);
            EnableCombatDebugSystem(false);
        }
        
        void EnableCombatDebugSystem(bool enabled)
        {
            // GameObject.Find searches by name on every equip and unequip and only finds active
            // objects.
            var systems = GameObject.Find("entity_systems");
            if (!systems)
            {
                return;
            }
            var debugSys = systems.GetComponent<CombatDebugSystem>();
            if (!debugSys)
            {
                return;
            }
            debugSys.enabled = enabled;
        }
        
    }
    
}
