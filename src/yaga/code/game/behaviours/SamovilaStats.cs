/*
 * Character stats for a Samovila. With EscapeOnDeath set, reaching zero willpower disables its
 * hurtbox and starts an escape move, and the base ChangeWillpower is bypassed entirely.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;

namespace yaga.code.game.behaviours
{
    public class SamovilaStats : CharacterStats
    {
        public bool EscapeOnDeath = false;

        public SamovilaStats() { }

        protected override float ChangeWillpower(float delta, bool isLethal = true, Entity attacker = null)
        {
            if (EscapeOnDeath)
            {
                float will = CurrentWillpower;
                CurrentWillpower = CurrentWillpower + delta;

                // For example, willpower 2, delta -5 and max 10 give -3, clamped to 0, so the
                // method returns -2 and the escape starts.
                CurrentWillpower = Mathf.Clamp(CurrentWillpower, 0, this[Stat.MaxWillpower]);

                if(CurrentWillpower <= 0)
                {
                    IsHurtboxDisabled = true;
                    CombatMoves moves = entity.GetComponent<CombatMoves>();
                    moves.ExecuteCombatMove("SamovilaEscape", "escape", 1 << LayerMask.NameToLayer("Enemy"));
                } 

                return CurrentWillpower - will;
            }
            else
            {
                return base.ChangeWillpower(delta, isLethal, attacker);
            }
        }
    }
}
