/*
 * On a successful percentage roll, drops the configured item at the hit entity's position when
 * that entity has character stats, is not in god mode and carries every required tag.
 */
using yaga.code.engine;
using yaga;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components.attackdata;
using yaga.code.game.utils;
using yaga.code.ui;
using UnityEngine;

namespace yaga.code.game.combat.damagereffects
{
    [CreateAssetMenu(menuName = "Yaga/Damager Effects/Drop Item Chance")]
    class DamagerDropItemChance : DamagerEffect
    {
        public TagList TargetTagsRequired;
        public string ItemId = string.Empty;
        [Range(0, 100f)]
        public float DropProbability = 1f;

        public override void Apply(Entity target, AttackData attackData, Vector2 direction, AttackValues damageValues)
        {
            // DropProbability is a percentage from 0 to 100, matching Chance100.
            if (MathHelpers.Chance100(DropProbability))
            {
                var stats = target.GetComponent<CharacterStats>();
                var hasTags = target.HasAllTags(TargetTagsRequired);
                if (stats && !stats.GodMode)
                {
                    if(hasTags)
                    {
                        // The hit direction is passed to the spawn along with the "drop" label.
                        Globals.Instance.GameActions.SpawnItem(ItemId, target.transform.position, direction, "drop");
                    }
                }
            }
        }
    }
}
