/*
 * Trigger that starts the attached combat encounter. If the first parameter is "ifNearPlayer", it
 * starts only when a collider on the Player layer lies within 5 units of this object.
 */
using UnityEngine;
using yaga.code.game.combat;

namespace yaga.code.game.behaviours.dialogue.triggers
{
    [RequireComponent(typeof(CombatEncounter))]
    public class CombatTrigger : MonoBehaviour, ITrigger
    {
        private CombatEncounter encounter;

        private void Start()
        {
            encounter = GetComponent<CombatEncounter>();
        }

        public void Trigger(params string[] parameters)
        {
            bool start = true;
            if (parameters.Length > 0)
            {
                if (parameters[0] == "ifNearPlayer")
                {
                    // Shifts the Player layer index into a bit mask. Any other first parameter
                    // leaves start true, so combat begins unconditionally.
                    var p = 1 << LayerMask.NameToLayer("Player");
                    var c = Physics2D.OverlapCircle(transform.position, 5, p);
                    if (c == null)
                    {
                        start = false;
                    }
                }
            }

            if (start)
            {
                encounter.StartCombat();
            }
        }
    }
}
