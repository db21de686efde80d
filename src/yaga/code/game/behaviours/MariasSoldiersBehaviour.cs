/*
 * Moves the soldiers out of the scene when dialogue sends a parameter containing "teleport".
 * RunAway starts the quest fade to black and waits half a second. It then deactivates the dialogue
 * and the soldier, lowers the room's additional combat blockers and hides the GhostGypsy and
 * GhostSister actors. LowerBlocker finds the room through the registered GhostGypsy transform, and
 * it also runs when this behaviour receives a Destroyed event.
 */
using System.Collections;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.U2D;
using yaga.code.game.behaviours.dialogue.actors;
using yaga.code.game.combat;
using yaga.code.game.map_generation;
using yaga.code.game.utils;
using yaga.code.engine;


namespace yaga.code.game.behaviours {

  public class MariasSoldiersBehaviour : YagaBehaviour, ITriggeredActor {
    public GameObject soldier;
    public GameObject dialogueEncounter;

    public void Trigger(params string[] parameters) {
      // This uses Contains rather than Equals, so any first parameter with "teleport" inside it
      // matches; only the first parameter is read.
      if (parameters[0].Contains("teleport")) {
        StartCoroutine(RunAway());
      }
    }

    private IEnumerator RunAway() {
      FadeToBlack();
      yield return new WaitForSeconds(0.5f);
      DisableDialogue();
      soldier.SetActive(false);
      // This runs before GhostGypsy's parent is deactivated below, because LowerBlocker locates
      // the room through that actor's transform.
      LowerBlocker();

      var ghostGypsy = CharacterInfo.GetRegisteredActorTransform("GhostGypsy");
      ghostGypsy.parent.gameObject.SetActive(false);

      var ghostSister = CharacterInfo.GetRegisteredActorTransform("GhostSister");
      ghostSister.parent.gameObject.SetActive(false);
    }

    private void FadeToBlack() {
      Globals.Instance.CameraTransitions.QuestFadeToBlack();
    }

    private void DisableDialogue() {
      dialogueEncounter.SetActive(false);
    }

    private void LowerBlocker() {
      var roomTrans = CharacterInfo.GetRegisteredActorTransform("GhostGypsy");
     
      if (roomTrans == null) {
        return;
      }
      
      var YagaRoom = roomTrans.GetComponentInParent<YagaRoom>();
      var combatEncounter = YagaRoom.GetComponentInChildren<CombatEncounter>();
      if (combatEncounter != null) {
        foreach (var blocker in combatEncounter.AdditionalBlockers) {
          blocker.Lower();
        }
      }
    }

    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs) {
      base.OnSelfEvent(eventId, eventArgs);

      switch (eventId) {
        case YagaEvents.Destroyed: {
          LowerBlocker();
          break;
        }
      }
    }
  }
}
