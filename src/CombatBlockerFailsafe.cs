/*
 * Checks once a second, starting each time the object is enabled, whether an actor object is
 * inactive in the hierarchy, and if so deactivates this object. An unassigned actor is looked up
 * by name among the dialogue system's registered actors on each check.
 */
using UnityEngine;
using System.Collections;
using PixelCrushers.DialogueSystem;

/// <summary>
/// Attach to any game objects that should disable themselves if an actor is
/// inactive.
/// </summary>
public class CombatBlockerFailsafe : MonoBehaviour
{

    public GameObject actor;
    public string actorToSync = string.Empty;

    private void OnEnable()
    {
        // Unity stops coroutines when their object is deactivated, so every re-enable starts a
        // fresh polling loop here.
        StartCoroutine(CheckState());
    }

    IEnumerator CheckState()
    {
        while (true)
        {
            if (actor == null && CharacterInfo.GetRegisteredActorTransform(actorToSync) != null)
            {
                actor = CharacterInfo.GetRegisteredActorTransform(actorToSync).gameObject;
            }

            if (actor != null)
            {
                if (!actor.activeInHierarchy)
                {
                    gameObject.SetActive(false);
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }
}
