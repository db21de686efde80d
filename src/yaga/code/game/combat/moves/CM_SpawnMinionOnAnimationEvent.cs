/*
 * When the configured animation event fires, spawns one randomly chosen minion prefab at the
 * source's position and stops that minion from awarding XP or dropping loot on death.
 */
namespace yaga.code.game.combat.moves
{
   using datatypes;
   using UnityEngine;
   using static yaga.code.game.Strings;
   using behaviours;
   using System.Collections.Generic;
   using Events = yaga.code.game.Strings.Events;

   class CM_SpawnMinionOnAnimationEvent : CombatMoveScript
   {
      [YagaProperty(typeof(Strings.AnimationEvents))]
      public string AnimationEvent;

      public List<GameObject> Minion;
      public override void OnAnimationEvent(
         string animationName,
         string eventName,
         float floatParam,
         int intParam,
         string stringParam)
      {
         if(eventName == AnimationEvent)
         {

            // The integer overload excludes the upper bound, so any list index can be picked; the
            // list needs at least one entry.
            int randomMinion = Random.Range(0, Minion.Count);
            GameObject minion = GameObject.Instantiate(Minion[randomMinion],sourceEntity.transform.position, Quaternion.identity);
            // The minion is parented to the source's parent, which makes it a sibling of the
            // source rather than a child.
            minion.transform.SetParent(sourceEntity.transform.parent);

            EntityDeath entityDeath = minion.GetComponent<EntityDeath>();
            if(entityDeath)
            {
               entityDeath.AwardXP = false;
               entityDeath.DropLoot = null;
            }
         }
      }
   }
}
