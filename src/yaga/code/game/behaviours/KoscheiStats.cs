/*
 * Replaces the usual death at zero willpower for Koschei. While any dancing weapon remains,
 * reaching zero raises the shield, disables the hurtbox and starts a teleport to the furthest
 * weapon instead of dying. Only with no weapons left does it die.
 */
using NodeCanvas.BehaviourTrees;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.actions;
using yaga.code.game.components;
using yaga.code.game.scriptableobjects.ambients;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class KoscheiStats : CharacterStats
    {
        private KoscheiBehaviour koscheiBehaviour;
        public float postTeleportWaitForHPBar = 2.0f;

        public override void GetReferences()
        {
            base.GetReferences();
            koscheiBehaviour = GetComponent<KoscheiBehaviour>();
        }

        protected override float ChangeWillpower(float delta, bool isLethal = true, Entity attacker = null)
        {
            var originalWillpower = CurrentWillpower;
            CurrentWillpower += delta;
            // The value is clamped to the range 0 to MaxWillpower, and the return is the change
            // actually applied. For example, willpower 10 with delta -25 ends at 0 and returns
            // -10.
            CurrentWillpower = Mathf.Clamp(CurrentWillpower, 0, this[Stat.MaxWillpower]);

            if (CurrentWillpower <= 0)
            {
                if (koscheiBehaviour.GetDancingWeaponsCount() > 0)
                {
                    koscheiBehaviour.KoscheiShieldBehaviour.EnableShield(true);
                    IsHurtboxDisabled = true;
                    var combatMod = entity.GetComponent<CombatMoves>();
                    // The last argument is a one-bit layer mask built from the index of the Enemy
                    // layer.
                    combatMod.ExecuteCombatMove("KoscheiTeleportToFurthestWeapon", "near_death_teleport_start", 1 << LayerMask.NameToLayer("Enemy"));
                }
                else
                {
                    KillMe(attacker);
                }
    
            }

            return CurrentWillpower - originalWillpower;
        }
    }
}
