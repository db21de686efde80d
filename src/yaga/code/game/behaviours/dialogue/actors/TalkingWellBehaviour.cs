/*
 * "escape" fades to black, waits half a second, disables the well's dialogue and spawns
 * actorToSpawn at actorSpawnPoint; "stoptalking" disables the dialogue at once, with no fade.
 */
using System.Collections;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors {

  public class TalkingWellBehaviour : YagaBehaviour, ITriggeredActor {
    public GameObject dialogueEncounter;
    public GameObject actorToSpawn;
    public string actorConversation;
    public Transform actorSpawnPoint;

    public void Trigger(params string[] parameters) {
      if (parameters[0].Equals("escape")) {
        StartCoroutine(RunAway());
      }

      if (parameters[0].Equals("stoptalking")) {
        DisableDialogue();
      }
    }

    private IEnumerator RunAway() {
      FadeToBlack();
      yield return new WaitForSeconds(0.5f);
      DisableDialogue();
      SpawnActor();
    }

    private void FadeToBlack() {
      Globals.Instance.CameraTransitions.QuestFadeToBlack();
    }

    private void DisableDialogue() {
      dialogueEncounter.SetActive(false);
    }

    private void SpawnActor() {
      var spawnedActor = actorToSpawn.Spawn(actorSpawnPoint.position);
      // The spawned actor's DialogueEncounter is set to actorConversation, so the prefab carries
      // whichever conversation this well is configured with.
      var encounter = spawnedActor.GetComponentInChildren<DialogueEncounter>();
      encounter.conversation = actorConversation;
    }
  }
}
