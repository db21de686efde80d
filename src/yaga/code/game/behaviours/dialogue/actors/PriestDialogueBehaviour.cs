/*
 * A trigger parameter containing "teleport" starts a coroutine that fades to black, waits half a
 * second and then deactivates the npc object, so it disappears after the fade has begun.
 */
using System.Collections;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using yaga.code.game.combat;
using yaga.code.game.map_generation;
using yaga.code.game.utils;
using yaga.code.engine;
using yaga.code.game.behaviours.environment;

namespace yaga.code.game.behaviours.dialogue.actors {

  public class PriestDialogueBehaviour : YagaBehaviour, ITriggeredActor {
    public GameObject npc;

    public void Trigger(params string[] parameters) {
      if (parameters[0].Contains("teleport")) {
        StartCoroutine(Teleport());
      }
    }

    private IEnumerator Teleport() {
      FadeToBlack();
      yield return new WaitForSeconds(0.5f);
      DisableActor();
    }

    private void FadeToBlack() {
      Globals.Instance.CameraTransitions.QuestFadeToBlack();
    }

    private void DisableActor() {
      npc.SetActive(false);
    }

  }
}
