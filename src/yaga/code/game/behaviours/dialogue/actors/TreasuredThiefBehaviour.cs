/*
 * Runs a pick-a-grave choice over the Tomb objects under this object's grandparent.
 * "activatetombs" shows their dialogues, and "setN" records which grave holds the treasure.
 * "openN" removes all tomb dialogues and also starts the combat encounter when N is the wrong
 * grave.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.map_generation;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors {
  public class TreasuredThiefBehaviour : YagaBehaviour, ITriggeredActor {
    /// <summary>
    /// This stays 0 until a set parameter arrives, so before that every open starts combat. For
    /// example, after set2, open2 only clears the dialogues, while open1 or open3 starts a fight.
    /// </summary>
    private int treasuredGrave;
    private CombatEncounter combatEncounter;
    private Tomb[] tombs;

    public void Trigger(params string[] parameters) {

      if (parameters[0].Equals("activatetombs")) {
        // Without the include-inactive flag, GetComponentsInChildren collects only active Tomb
        // components.
        tombs = transform.parent.parent.GetComponentsInChildren<Tomb>();
        foreach (var tomb in tombs) {
          tomb.dialogueEncounter.SetActive(true);
        }
      }

      if (parameters[0].Equals("open1")) {
        if (treasuredGrave == 1) {
          DisableTombDialogues();
        } else {
          StartCombat();
        }
      }

      if (parameters[0].Equals("open2")) {
        if (treasuredGrave == 2) {
          DisableTombDialogues();
        } else {
          StartCombat();
        }
      }

      if (parameters[0].Equals("open3")) {
        if (treasuredGrave == 3) {
          DisableTombDialogues();
        } else {
          StartCombat();        }
      }

      if (parameters[0].Equals("set1")) {
        treasuredGrave = 1;
      }

      if (parameters[0].Equals("set2")) {
        treasuredGrave = 2;
      }

      if (parameters[0].Equals("set3")) {
        treasuredGrave = 3;
      }
    }

    private void StartCombat() {
      DisableTombDialogues();
      if (combatEncounter == null) {
        combatEncounter = transform.parent.parent.GetComponentInChildren<CombatEncounter>();
      }

      if (combatEncounter != null) {
        combatEncounter.StartCombat();
      }
    }

    private void DisableTombDialogues() {
      // The tombs are looked up again here, so this works even if activatetombs never ran.
      tombs = transform.parent.parent.GetComponentsInChildren<Tomb>();
      foreach (var tomb in tombs) {
        Destroy(tomb.dialogueEncounter.gameObject);
      }
    }
  }
}
