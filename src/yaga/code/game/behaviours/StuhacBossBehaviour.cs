/*
 * Runs the boss encounter. Start collects components, finds the front and side portal blockers and
 * the cave combat blocker three levels up the hierarchy, and links each minion-spawning spike
 * under the parent back to the boss. A dialogue trigger either opens the way through the side
 * blocker or starts the fight. The boss's death breaks the front blocker and ends combat if no
 * minions remain. Spikes and minions are kept in lists that drop dead entries whenever they are
 * queried.
 */
using NodeCanvas.BehaviourTrees;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.UI;
using yaga.code.game.behaviours.dialogue;
using yaga.code.game.behaviours.dialogue.actors;
using yaga.code.game.buffs;
using yaga.code.game.combat;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
  public class StuhacBossBehaviour : YagaBehaviour, ITriggeredActor
  {
    public Buff PushbackBuff;

    /// <summary>
    /// Both lists are created in GetReferences, and Start appends to Spikes, so it needs that list
    /// to exist first.
    /// </summary>
    List<CharacterStats> Spikes;
    List<CharacterStats> Minions;

    CharacterState charState;
    BehaviourTreeOwner behaviourTree;
    DialogueEncounter dialogueEncounter;
    CombatEncounter combatEncounter;
    ShowBossHealthBarOnStart showBossHealth;

    GameObject portalBlockerFront;
    GameObject portalBlockerSide;

    GameObject combatBlockerCave;

    private void Start()
    {
      behaviourTree = GetComponent<BehaviourTreeOwner>();
      charState = GetComponent<CharacterState>();
      dialogueEncounter = GetComponentInChildren<DialogueEncounter>();

      showBossHealth = GetComponent<ShowBossHealthBarOnStart>();
      combatEncounter = GetComponentInParent<CombatEncounter>();

      //Portal blocker
      portalBlockerFront = transform.parent.parent.parent.Find("portal_blocker_front").gameObject;
      portalBlockerSide = transform.parent.parent.parent.Find("portal_blocker_side").gameObject;
      combatBlockerCave = transform.parent.parent.parent.Find("combat_blocker_cave").gameObject;

      StuhacBossSpikeSpawnMinion[] spikes = transform.parent.GetComponentsInChildren<StuhacBossSpikeSpawnMinion>();
      foreach (StuhacBossSpikeSpawnMinion s in spikes)
      {
        s.ParentBoss = this;
        Spikes.Add(s.GetComponent<CharacterStats>());
      }
    }

    public override void GetReferences()
    {
      base.GetReferences();
      Spikes = new List<CharacterStats>();
      Minions = new List<CharacterStats>();

      GetComponent<BuffHolder>().AddBuff(PushbackBuff, null);
    }

    void Update()
    {

    }

    public int GetMinionsCount()
    {
      if (Minions == null)
      {
        return 0;
      }

      // Walks backwards so RemoveAt cannot shift entries not yet visited, and Unity's == treats
      // destroyed minions as null. For [dead, alive, destroyed] the loop removes index 2, keeps 1,
      // removes 0 and returns 1.
      for (int i = Minions.Count - 1; i >= 0; i--)
      {
        if (Minions[i] == null || Minions[i].CurrentWillpower <= 0)
        {
          Minions.RemoveAt(i);
        }
      }

      return Minions.Count;
    }

    public CharacterStats GetSpike()
    {
      if (Spikes == null)
      {
        return null;
      }

      for (int i = Spikes.Count - 1; i >= 0; i--)
      {
        if (Spikes[i] == null || Spikes[i].CurrentWillpower <= 0)
        {
          Spikes.RemoveAt(i);
        }
      }

      if (Spikes.Count == 0)
      {
        return null;
      }

      // Integer Random.Range excludes its upper bound, so any remaining spike can be picked with
      // equal chance.
      return Spikes[Random.Range(0, Spikes.Count)];
    }

    public void AddSpike(GameObject Spike)
    {
      if (Spikes == null)
      {
        Spikes = new List<CharacterStats>();
      }

      // A GameObject without CharacterStats adds a null entry, which the next pruning pass
      // removes.
      Spikes.Add(Spike.GetComponent<CharacterStats>());
    }

    public void AddMinion(GameObject Minion)
    {
      if (Minions == null)
      {
        Minions = new List<CharacterStats>();
      }

      Minions.Add(Minion.GetComponent<CharacterStats>());
    }

    public void Trigger(params string[] parameters)
    {
      // parameters must hold at least one value; only the first is read.
      string actorType = parameters[0];

      switch (actorType)
      {
        // "open" only breaks the side blocker; any other value starts the fight.
        case "open":
          StartCoroutine(OpenWay());
          break;

        default:
          foreach (CharacterStats spike in Spikes)
          {
            spike.gameObject.layer = LayerMask.NameToLayer("Hitable_Environment");
          }
          gameObject.layer = LayerMask.NameToLayer("Enemy");
          charState.enabled = true;
          behaviourTree.enabled = true;
          entity.MovementEnable(true);
          showBossHealth.enabled = true;
          dialogueEncounter.gameObject.SetActive(false);
          combatEncounter.StartCombat();

          // Unity's == reports a destroyed object as null, so the cave blocker is raised only when
          // the side blocker object no longer exists.
          if (portalBlockerSide == null)
          {
            combatBlockerCave.SetActive(true);
            combatBlockerCave.GetComponent<CombatBlocker>().Raise();
          }
          break;
      }
    }

    IEnumerator OpenWay()
    {
      YagaEventsHelper.ChangeAnimation(entity, "shatter_ice_pillar", false);
      // WaitForSeconds counts scaled time, so the shatter animation gets 2.5 seconds of game time
      // before idle resumes and the side blocker breaks.
      yield return new WaitForSeconds(2.5f);
      YagaEventsHelper.ChangeAnimation(entity, "idle", true);

      ObstacleBreakable breakable = portalBlockerSide.GetComponent<ObstacleBreakable>();
      breakable.enabled = true;
      CharacterStats stats = portalBlockerSide.GetComponent<CharacterStats>();
      stats.ForceKillEnemy();
    }


    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
    {
      base.OnSelfEvent(eventId, eventArgs);

      if (eventId == (uint)YagaEventType.NPC_DEATH_START)
      {
        // The front blocker is broken the same way OpenWay breaks the side one: its breakable
        // component is enabled, then it is force-killed.
        if (portalBlockerFront)
        {
          ObstacleBreakable breakable = portalBlockerFront.GetComponent<ObstacleBreakable>();
          breakable.enabled = true;
          CharacterStats stats = portalBlockerFront.GetComponent<CharacterStats>();
          stats.ForceKillEnemy();
        }

        dialogueEncounter.gameObject.SetActive(false);

        // While any minion is still alive, combat is not ended here.
        if (GetMinionsCount() == 0)
        {
          combatEncounter.EndCombat();
        }
      }
    }
  }
}
