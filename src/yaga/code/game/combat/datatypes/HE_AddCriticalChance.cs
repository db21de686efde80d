/*
 * Hammer extension that raises a hammer's critical chance by CritChance once, when the hammer is
 * initialised.
 */
using yaga.code.engine;
using UnityEngine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.damagers;

namespace yaga.code.game.combat.datatypes
{
    [CreateAssetMenu(menuName = "Yaga/Crafting/HammerExtensions/AddCriticalToRangedAttack")]
    public class HE_AddCriticalChance : HammerExtension
    {
        /// <summary>
        /// Range only bounds the inspector slider; code can still set any value.
        /// </summary>
        [Range(0f, 100f)]
        public float CritChance = 20;
        
        public override void OnInit(DMG_FlyingHammer hammer)
        {
            hammer.AddToCriticalChanceValue(CritChance);
        }
    }
}
