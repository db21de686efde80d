/*
 * On a "fight" trigger, turns this NPC's minions hostile, starts NPC combat on the encounter in
 * the enclosing YagaRoom, and deactivates the dialogue root.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using yaga.code.game.combat;
using yaga.code.game.map_generation;
using yaga.code.game.utils;
using yaga.code.engine;

namespace yaga.code.game.behaviours.dialogue.actors
{
    class NPCEnemy : YagaComponent, ITriggeredActor
    {
      public Minions[] minions;

      public GameObject DialogueSysRoot;

      private CombatEncounter combatEncounter;

      public void Trigger(params string[] parameters)
      {
        if (parameters[0].Contains("fight"))
        {
          // minion has attack components that need to be enabled to actually be hostile
          for (int i = 0; i < minions.Length; i++)
          {
            Minions minion = minions[i];
            // Movement and the Enemy layer are set inside this loop, once per attack component, so
            // a minion with an empty attackComponents array is left unchanged.
            for (int a = 0; a < minion.attackComponents.Length; a++)
            {
              minion.attackComponents[a].enabled = true;
              minion.Entity.MovementEnable(true);
              minion.gameObject.layer = LayerMask.NameToLayer("Enemy");
            }
        
          }
          StartCombat();
          DisableDialogue();
        }
      }
      private void StartCombat()
      {
        // The encounter is cached after the first successful lookup. With no YagaRoom above, or no
        // encounter inside it, no combat starts, but the dialogue root is still disabled.
        if (combatEncounter == null)
        {
          YagaRoom yr = GetComponentInParent<YagaRoom>();
          if (yr != null)
          {
            combatEncounter = yr.GetComponentInChildren<CombatEncounter>();
          }
        }

        if (combatEncounter != null)
        {
          combatEncounter.StartNPCCombat(transform);
        }
      }
      private void DisableDialogue()
      {
        DialogueSysRoot.SetActive(false);
      }
    }
  }
