/*
 * Each AddSheepToPen call spawns the sheep object at the next entry of availableLocations, taken
 * in array order.
 */
using yaga.code.game.utils;
using UnityEngine;

public class MagicalSheepLoader : MonoBehaviour {
  private int counter;
  public GameObject sheep;
  public Transform[] availableLocations;

  public void AddSheepToPen() {
    sheep.Spawn(availableLocations[counter++]);
  }
}
