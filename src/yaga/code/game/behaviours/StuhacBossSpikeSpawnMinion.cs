/*
 * A boss spike that, when its death animation starts, spawns one minion at its position unless the
 * boss already has MaxMinionCount live minions. The base obstacle handling runs first.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
  public class StuhacBossSpikeSpawnMinion : StuhacBossSpikeBehaviour
  {
    public GameObject Minion;
    public int MaxMinionCount = 3;

    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
    {
      base.OnSelfEvent(eventId, eventArgs);

      if (eventId == (uint)YagaEventType.ANIMATION_EVENT)
      {
        AnimationEventArgs _eventArgs = eventArgs as AnimationEventArgs;

        if (_eventArgs.AnimationName == DeathAnim && _eventArgs.AnimationEvent == "Start")
        {
          if (ParentBoss)
          {
            // GetMinionsCount prunes dead minions first, so with the default of 3 a new one spawns
            // only after one of the three dies.
            if (ParentBoss.GetMinionsCount() < MaxMinionCount)
            {
              //Spawn minion
              GameObject minion = Minion.Spawn(transform.position);
              minion.transform.SetParent(ParentBoss.transform.parent);

              ParentBoss.AddMinion(minion);
              EntityDeath entityDeath = minion.GetComponent<EntityDeath>();
              if (entityDeath)
              {
                // Minions spawned this way give no experience and drop no loot.
                entityDeath.AwardXP = false;
                entityDeath.DropLoot = null;
              }
            }
          }
        }
      }
    }
  }
}
