/*
 * A trigger parameter containing "vampire_passout" starts the Passout coroutine, which waits half
 * a second; FadeToBlack calls the quest fade to black on the camera transitions.
 */
using System.Collections;
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.U2D;
using yaga.code.game.combat;
using yaga.code.game.map_generation;
using yaga.code.game.utils;
using yaga.code.engine;

namespace yaga.code.game.behaviours.dialogue.actors {

  public class OldManBehaviour : YagaBehaviour, ITriggeredActor {
    public void Trigger(params string[] parameters) {
      if (parameters[0].Contains("vampire_passout")) {
        StartCoroutine(Passout());
      }
    }

    private IEnumerator Passout() {
      yield return new WaitForSeconds(0.5f);
    }

    private void FadeToBlack() {
      Globals.Instance.CameraTransitions.QuestFadeToBlack();
    }
  }
}
