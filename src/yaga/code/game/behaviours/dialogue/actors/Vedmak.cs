/*
 * Any trigger disables the InteractionPrompt under this object's parent (found even if inactive),
 * turns off the colliders and spawns the vanish effect, then deactivates this object half a second
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors {

  public class Vedmak : YagaBehaviour, ITriggeredActor {
    public GameObject DissapearVFX;

    public void Trigger(params string[] parameters) {
      StartCoroutine(PuffOut());
    }

    private IEnumerator PuffOut() {
      var interaction = transform.parent.GetComponentInChildren<InteractionPrompt>(true);
      interaction.enabled = false;
      entity.CollidersEnable(false);
      DissapearVFX.SpawnAsVFX(transform);
      yield return new WaitForSeconds(0.5f);
      gameObject.SetActive(false);
    }
  }
}
