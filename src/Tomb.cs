/*
 * Holds the tomb's dialogue encounter, which TreasuredThiefBehaviour activates and later destroys.
 */
using UnityEngine;

public class Tomb : MonoBehaviour {
  public GameObject dialogueEncounter;
}
