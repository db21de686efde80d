/*
 * Handles two dialogue outcomes for a magical sheep, matched exactly on the first parameter.
 * "teleport" puffs, disables the dialogue, hides the sheep's parent object and asks the quest's
 * MagicalSheepLoader to place a sheep in the pen. "transform" puffs, disables the dialogue, hides
 * the sheep and restarts the combat encounter found under this object's grandparent.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using yaga.code.game.combat;
using yaga.code.game.map_generation;
using yaga.code.game.utils;
using yaga.code.engine;
using Object = UnityEngine.Object;

namespace yaga.code.game.behaviours.dialogue.actors {
  public class MagicalSheep : YagaBehaviour, ITriggeredActor {
    public GameObject vfxPuff;
    public GameObject sheep;
    public GameObject dialogueEncounter;
    public string shepherdActorID = "RiddledShepherd";

    private GameObject spawnedWolf;
    private CombatEncounter combatEncounter;

    public void Trigger(params string[] parameters) {
      if (parameters[0].Equals("teleport")) {
        Teleport();
      } else if (parameters[0].Equals("transform")) {
        TransformIntoWolf();
      }
    }

    private void Teleport() {
      Puff();
      DisableDialogue();
      TeleportSheep();
    }

    private void TransformIntoWolf() {
      Puff();
      DisableDialogue();
      sheep.transform.parent.gameObject.SetActive(false);
      StartCombat();
    }

    private void Puff() {
      var puff = vfxPuff.Spawn();
      // The spawned effect is placed at this behaviour's own position.
      puff.transform.position = transform.position;
    }

    private void FadeToBlack() {
      Globals.Instance.CameraTransitions.QuestFadeToBlack();
    }

    private void DisableDialogue() {
      dialogueEncounter.SetActive(false);
    }

    private void StartCombat() {
      // The encounter is looked up once and cached in combatEncounter for later calls.
      if (combatEncounter == null) {
        combatEncounter = transform.parent.parent.GetComponentInChildren<CombatEncounter>();
      }

      if (combatEncounter != null) {
        // Passing true finds the placeholder even while it is inactive. It is then reactivated,
        // enabled and marked as not yet spawned, and the encounter's triggers are reset before
        // combat starts.
        var entityPlaceholder = combatEncounter.GetComponentInChildren<EntityPlaceholder>(true);
        entityPlaceholder.gameObject.SetActive(true);
        entityPlaceholder.enabled = true;
        entityPlaceholder.hasSpawned = false;
        combatEncounter.ResetTriggers();
        combatEncounter.StartCombat();
      }
    }

    private void TeleportSheep() {
      sheep.transform.parent.gameObject.SetActive(false);

      var quest = GetComponentInParent<YagaQuest>().transform;
      var magicalSheepLoader = quest.GetComponentInChildren<MagicalSheepLoader>();
      if (magicalSheepLoader != null) {
        magicalSheepLoader.AddSheepToPen();
      }
    }
  }
}
