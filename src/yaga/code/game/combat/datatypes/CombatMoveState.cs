using System;
using System.Collections.Generic;

using FMODUnity;
using static yaga.code.game.Strings;
using UnityEngine;

using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.components;
using yaga.code.game.components.attackdata;
using yaga.code.game.items;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.scriptableobjects.datatypes;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace yaga.code.game.combat.datatypes {
  #region DATA STRUCTS
  /// <summary>
  /// Per-move tuning values that stay fixed for every use of the move.
  /// </summary>
  [Serializable]
  public class CombatMoveData {
    // Name to track it in the game
    [YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
    public string Name;
    // Cost of using this move in stamina
    public float StaminaCost = 10f;

    public float LuckCost = 0.0f;

    // Movement speed during that move
    public ScaledCurve Speed = new ScaledCurve();

    // How much can you turn the character while combat move is being played
    public float TurnRateMultiplier = 1f;

    // Cooldown for this move
    public float Cooldown = 5.0f;

    public bool FriendlyFireOn = false;

    // Does the mob turn it's facing to aim the target?
    public bool LookAtEnabled;

    public bool AutoAim;

    // Should an agent never turn during this combat move, but face its target exactly
    public bool InstantTurnOnStart;

    public float MinAnticipationDistance = 2;

    public float InstantTurnAngle = 45;

    // Animation Time Scale (Speed)
    public float animationTimeScale = 1;

    // How much will an anticipation attack anticipate the target's movement
    public float AnticipationTime = 0.0f;

    // What range will the Combat Move automatically target an enemy in?
    public float SearchTargetRange = 10;

    /// <summary>
    /// Distance within which the move stops forward translation and within which a parry can land.
    /// </summary>
    public float EffectiveActionRange = 0.5f;

    // Angles of shield deflection
    public float ShieldDeflectionAngles = 60; 

    // Forces the character to face to its left or right
    public bool ForceHorizontalFacing;

    /// <summary>
    /// Animations allowed to end the move; null or empty lets any animation end it.
    /// </summary>
    public List<string> EndingAnimations;

    // Does this move perform a targeted action?
    public bool NeedsTarget = true;
    
    public bool ApplyCooldownOnStart = true;

    // Is this move a powershot?
    public bool Powershot;

    // Should this move ignore player attack speed?
    public bool IgnoreAttackSpeed;

    // Should this move ignore player extra projectiles count?
    public bool IgnoreProjectilesCount;

    // Should the target be highlighted if in range when a damager is spawned?
    public bool HighlightTargetOnDamagerSpawned;
    
    public WeaponType WeaponType;

    public WeaponUsed WeaponUsed;

    public bool MeleeAttack;

    public bool NoStaggerDuringCM = true;

    public bool SummoningCM;

    public bool IsMagicItem;

    public bool IgnoreInvulnerability;
  }

  [Serializable]
  public class CombatMoveState {
    // Status for things like Damagers and Hurtboxes
    public bool HurtboxEnabled;
    public bool CollidersEnabled;

    // Animation State
    public bool PassedRecoveryStart;
    public string CurrentAnimationName;

    // Is the player using the targeting mechanic?
    public bool IsInTargetMode;

    // Current target used for character orientation
    public Transform CurrentTarget { get; private set; }

    /// <summary>
    /// Colliders and hurtbox default to on; each use of the move starts from this state with no
    /// target.
    /// </summary>
    public void Reset() {
      HurtboxEnabled = true;
      PassedRecoveryStart = false;
      CollidersEnabled = true;
      CurrentAnimationName = null;

      IsInTargetMode = false;
      CurrentTarget = null;
    }

    public void SetNewTarget(Transform target) {
      CurrentTarget = target;
    }
  }

  [Serializable]
  public class IvanCombatMoveDeclaration : MinionCombatMoveDeclaration {
    [YagaProperty("yaga.code.game.Strings+IvanActionSet.Values")]
    public string IvanAction;
    [YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
    public string PreviousCombatMove;
    public bool StartAnimLoop;
    public HammerCondition HammerCondition = HammerCondition.DoesntMatter;
    public LayerMask TargetMask;
  }

  [Serializable]
  public class MinionCombatMoveDeclaration {
    [YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
    public string MoveName;
    public string StartingAnimation;
  }

  [Serializable]
  public struct CombatMoveCommand {
    public IvanCombatMoveDeclaration MoveDeclaration;
    public Weapon Weapon;

    public void Reset() {
      MoveDeclaration = null;
      Weapon = null;
    }
  }

  [Serializable]
  public class LayerMaskAsignation {
    public string SourceTag;
    public LayerMask LayerMask;
  }

  [Serializable]
  public class MoveCooldown {
    private float totalDuration;
    private float timeLeft;

    public float TimeLeft { get { return timeLeft; } }
    public float TotalDuration { get { return totalDuration; } }

    /// <summary>
    /// Both values are set together, so TimeLeft/TotalDuration gives the progress from 1 to 0.
    /// </summary>
    public void Reset(float cooldown) {
      timeLeft = cooldown;
      totalDuration = cooldown;
    }

    public void Update(Entity sourceEntity) {
      // timeLeft keeps falling past zero, so treat any value of 0 or below as ready.
      timeLeft -= YagaTime.GetElapsedGameTime(sourceEntity);
    }
  }
  #endregion
}
