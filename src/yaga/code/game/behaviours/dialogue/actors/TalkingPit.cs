/*
 * Resolves the pit dialogue in one of two ways, matched exactly on the first parameter: save_wife
 * spawns the wife object at wifeSpawnPoint, and cover_pit swaps the unpushed boulder for the
 * pushed one. Both fade to black, wait half a second and disable the pit dialogue before changing
 * the scene.
 */
using System.Collections;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors {

  public class TalkingPit : YagaBehaviour, ITriggeredActor {
    [Header("Wife Manipulation")]
    public GameObject wife;
    public Transform wifeSpawnPoint;
    public GameObject pitDialogueEncounter;

    [Header("Pit Manipulation")]
    public GameObject boulderUnpushed;
    public GameObject boulderPushed;

    public void Trigger(params string[] parameters) {
      if (parameters[0].Equals("save_wife")) {
        StartCoroutine(SaveWife());
      }
      else if (parameters[0].Equals("cover_pit")) {
        StartCoroutine(CoverPit());
      }
    }

    private IEnumerator SaveWife() {
      FadeToBlack();
      yield return new WaitForSeconds(0.5f);
      DisablePitDialogue();
      SpawnWife();
    }

    private IEnumerator CoverPit() {
      FadeToBlack();
      yield return new WaitForSeconds(0.5f);
      DisablePitDialogue();
      PushBoulder();
    }

    private void FadeToBlack() {
      Globals.Instance.CameraTransitions.QuestFadeToBlack();
    }

    private void DisablePitDialogue() {
      pitDialogueEncounter.SetActive(false);
    }

    private void SpawnWife() {
      wife.Spawn(wifeSpawnPoint.position);
    }

    private void PushBoulder() {
      // Deactivating one object and activating the other shows the moved boulder in place of the
      // original.
      boulderUnpushed.SetActive(false);
      boulderPushed.SetActive(true);
    }
  }
}
