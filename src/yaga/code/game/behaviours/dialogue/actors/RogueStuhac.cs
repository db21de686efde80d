/*
 * Any trigger, whatever its parameters, hides the dialogue encounter (found even if inactive),
 * turns off the colliders and spawns the vanish effect, then disables the entity half a second
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors {


  public class RogueStuhac : YagaBehaviour, ITriggeredActor {
    public GameObject DissapearVFX;

    public void Trigger(params string[] parameters) {
      StartCoroutine(PuffOut());
    }

    private IEnumerator PuffOut() {
      var dialogue = GetComponentInChildren<DialogueEncounter>(true);
      dialogue.gameObject.SetActive(false);
      entity.CollidersEnable(false);
      DissapearVFX.SpawnAsVFX(transform);
      yield return new WaitForSeconds(0.5f);
      entity.DisableEntity();
    }
  }
}
