/*
 * Settings for one effect that a combat move spawns when both the animation and the animation
 * event match.
 */
using System;
using FMODUnity;
using static yaga.code.game.Strings;
using UnityEngine;

namespace yaga.code.game.combat.datatypes {

  [Serializable]
  public class CombatMoveVFX {
    public string Animation;
    [YagaProperty("yaga.code.game.Strings+AnimationEvents.Values")]
    public string AnimationEvent;
    public GameObject Effect;
    public VFXOrientation Orientation;
    public bool ShouldMoveWithSource;
  }
}
