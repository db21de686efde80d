/*
 * Actor driven by command strings from a conversation. "fight" starts the nearby combat encounter,
 * plays a vanish effect, disables its entity and destroys its parent object. "giveRealWater" and
 * "giveFakeWater" lower a combat blocker and point the room's portal at one of two spawn points;
 * "fight" also points it at the real one. "lowerBlocker" only lowers the blocker. The combat
 * encounter and blocker are looked up under the grandparent when not assigned, and the portal is
 * always looked up there.
 */
using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.npc_spawning;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors
{

    internal class Vodnik : YagaComponent, ITriggeredActor
    {
        public CombatEncounter CombatEncounter;
        public GameObject DisappearVFX;
        public CombatBlocker blocker;
        [Strings.YagaProperty("yaga.code.game.Strings+SpawnPoints.Values")]
        public string realWater;
        [Strings.YagaProperty("yaga.code.game.Strings+SpawnPoints.Values")]
        public string fakeWater;

        IEnumerator CallToArms()
        {
            if (CombatEncounter == null)
            {
                // Searches the grandparent's children, which assumes this actor sits two levels
                // below the room content that holds the encounter.
                CombatEncounter = transform.parent.parent.GetComponentInChildren<CombatEncounter>();
            }

            if(CombatEncounter != null)
            {
                CombatEncounter.StartCombat();
            }
            // Lets the combat start before the actor vanishes.
            yield return new WaitForSeconds(0.5f);

            var vfx = DisappearVFX.SpawnAsVFX(transform);
            // The extra wait happens only when a vanish effect was actually spawned.
            if (vfx != null)
                yield return new WaitForSeconds(0.1f);
            Entity vodnikEntity = GetComponent<Entity>();
            vodnikEntity.DisableEntity();

            // Destroys the parent, so the whole actor hierarchy is removed, not just this
            // component's object.
            Destroy(transform.parent.gameObject);
        }

        public void Trigger(params string[] parameters)
        {
            // Only parameters[0] is read. The checks are substring matches and not exclusive, so a
            // parameter containing several keywords runs every matching branch.
            if (parameters[0].Contains("fight"))
            {
                StartCoroutine(CallToArms());
                SetPortal(realWater);
            }
            if(parameters[0].Contains("giveRealWater"))
            {
                LowerBlocker();
                SetPortal(realWater);
            }    
            if (parameters[0].Contains("giveFakeWater"))
            {
                LowerBlocker();
                SetPortal(fakeWater);
            }
            if (parameters[0].Contains("lowerBlocker"))
            {
                LowerBlocker();
            }
        }

        private void LowerBlocker()
        {
            if(blocker == null)
            {
                blocker = transform.parent.parent.GetComponentInChildren<CombatBlocker>();
            }

            if(blocker != null)
            {
                blocker.Lower();
            }
        }

        private void SetPortal(string newPortal)
        {
            // Always looked up fresh under the grandparent; without a portal, only a debug message
            // is logged.
            Portal portal = transform.parent.parent.GetComponentInChildren<Portal>();
            if(portal != null)
            {
                portal.TargetSpawnPoint = newPortal;
            }
            else
            {
                YagaDebug.Log($"Trying to set portal to {newPortal}, but portal obj not found!");
            }
        }
    }
    

}
