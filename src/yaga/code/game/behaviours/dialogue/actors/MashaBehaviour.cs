/*
 * Runs three scene changes from dialogue triggers: putting out the fire, moving Ivan to
 * ivanTeleportLocation, and removing Masha and Morozko. Each one first starts the quest fade to
 * black and waits, so the objects change only after the fade has begun.
 */
using System.Collections;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors {

  public class MashaBehaviour : YagaBehaviour, ITriggeredActor {
    public GameObject mashaNPC;
    public GameObject fire;
    public Transform ivanTeleportLocation;
    public Transform morozkoTeleportLocation;
    public GameObject normalDialogueEncoutner;

    public void Trigger(params string[] parameters) {
      // The three checks are independent Contains tests, so a single parameter that names several
      // actions starts every matching coroutine.
      if (parameters[0].Contains("extinguish")) {
        StartCoroutine(ExtinguishFire());
      }

      if (parameters[0].Contains("move_actors")) {
        StartCoroutine(MoveActors());
      }

      if (parameters[0].Contains("teleport")) {
        StartCoroutine(Teleport());
      }
    }

    private IEnumerator ExtinguishFire() {
      FadeToBlack();
      yield return new WaitForSeconds(0.5f);
      fire.SetActive(false);
    }

    private IEnumerator MoveActors() {
      FadeToBlack();
      // The normal dialogue is switched off 0.1 seconds in, and Ivan is moved 0.5 seconds after
      // that, which is 0.6 seconds after the fade began.
      yield return new WaitForSeconds(0.1f);
      normalDialogueEncoutner.SetActive(false);
      yield return new WaitForSeconds(0.5f);
      var ivanTrans = CharacterInfo.GetRegisteredActorTransform("Ivan");
      ivanTrans.position = ivanTeleportLocation.position;
    }

    private IEnumerator Teleport() {
      FadeToBlack();
      yield return new WaitForSeconds(0.5f);
      mashaNPC.SetActive(false);
      var morozokTrans = CharacterInfo.GetRegisteredActorTransform("Morozko");
      morozokTrans.parent.gameObject.SetActive(false);
    }

    private void FadeToBlack() {
      Globals.Instance.CameraTransitions.QuestFadeToBlack();
    }
  }
}
