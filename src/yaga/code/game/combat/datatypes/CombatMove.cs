using System;
using System.Collections;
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

  /// <summary>
  /// Runs one combat move: picks and faces a target, starts the animation, reacts to animation
  /// events, spawns damagers and VFX, and recycles its own GameObject when the move ends.
  /// </summary>
  [RequireComponent(typeof(AttackData))]
  public class CombatMove : YagaBehaviour {
    #region FIELDS

    // Event id posted when the hurtbox is toggled by an animation event
    private const uint HurtboxChangedEvent = 504;

    // All the tweakable data about this move
    public CombatMoveData Settings;

    // Some dynamic state
    public CombatMoveState State;

    public CombatMoveVFX[] VFXs;

    // Sounds have to be handled also by the engine because of fmod
    [EventRef]
    public string ActivatedSound;

    /// <summary>
    /// Every CombatMoveScript on this GameObject, collected in GetReferences; each lifecycle call
    /// below is forwarded to all of them.
    /// </summary>
    private CombatMoveScript[] scripts;

    private Damager damager;

    protected MovementData movementData;

    // Cached values for this move execution from data sources
    private Entity sourceEntity;
    private CombatMoveInstanceData instanceData;

    private string startingAnimation;
    /// <summary>
    /// Stays false until the "Start" event of the starting animation arrives;
    /// OnSourceAnimationEvent ignores every other event while it is false.
    /// </summary>
    private bool started = false;

    [HideInInspector]
    public bool CancellableByDodge;

    [HideInInspector]
    public bool AllowsInputBuffering;

    private LayerMask targetMask;

    //in case we have some buffs that affect number of damagers of attacks
    protected float nrDamagersOnHit;
    /// <summary>
    /// Both counts are floats, so SpawnDamagerCoroutine loops while i is below the value; a count
    /// of 1.5 spawns two damagers.
    /// </summary>
    protected float nrFlyingDamagers;

    private float attackSpeed;
    #endregion

    #region CombatMove

    public CombatMoveInstanceData GetInstanceData() {
      return instanceData;
    }

    public override void GetReferences() {
    base.GetReferences();
      // Scripts must be cached before State is created and VFX are preloaded, because Setup and
      // the event handlers iterate this array.
      scripts = GetComponents<CombatMoveScript>();
      damager = GetComponent<Damager>();

      foreach (var cms in scripts) {
        cms.GetReferences();
      }

      State = new CombatMoveState();

      PreLoadVFXs();
    }

    /// <summary>
    /// This method should be called every time a combat move will be activated
    /// It will init the CombatMove as well as call Setup for each script
    /// </summary>
    /// <param name="startingAnimation">Specific animation to play for this move (from sheet)</param>
    public void Setup(
      Entity sourceEntity, MovementData movementData, string startingAnimation, bool startAnimLoop, LayerMask targetMask,
      Transform target = null, Weapon weapon = null, AttackValues attackValues = null
    ) {
      // State is reset before the target is picked so that no target or animation name from the
      // previous use of this pooled object carries over.
      InitState(startingAnimation);
      this.sourceEntity = sourceEntity;
      this.movementData = movementData;
      this.startingAnimation = startingAnimation;
      started = false;

      // if there are not attackValues pass - compute attack values here
      if (attackValues == null) {
        // Only computed here when the caller passes none; RecalculateAttackValues reuses the
        // weapon stored on the instance data.
        attackValues = CombatRules.ComputeAttackValues(sourceEntity, damager, weapon);
      }

      instanceData.weapon = weapon;
      instanceData.attackValues = attackValues;

      // Keep track of who did we target at the start of the move
      // for more consistent results
      if (target == null && Settings.NeedsTarget) {
        // The target is picked once at the start of the move; a target passed in by the caller is
        // always kept, and moves with NeedsTarget off get no lookup.
        target = Globals.Instance.TargetSelection.GetTarget(
          sourceEntity, Settings.SearchTargetRange, Settings.MeleeAttack
        );
      }
      State.SetNewTarget(target);

      // Movement must get the move settings before ForceFacingToTarget writes InputDirection and
      // ComputeFacing reads it.
      movementData.SetCombatMoveSettings(sourceEntity, Settings);

      //If we are facing a target while doing an ability, let's turn towards it
      ForceFacingToTarget();

      this.targetMask = targetMask;

      //check if this move ignores player atack speed
      attackSpeed = Settings.IgnoreAttackSpeed ? 1.0f : instanceData.attackValues.AttackSpeed;

      // initialize bonus hits of damagers
      nrDamagersOnHit = 1.0f + instanceData.attackValues.DamagerHitsBonusCount;

      // initialize nr of flying damagers, unless this move ignores player modifiers
      nrFlyingDamagers = Settings.IgnoreProjectilesCount ? 1.0f : 1.0f + instanceData.attackValues.ProjectilesBonusCount;

      // Setup for all scripts too
      // Keep in mind: some behaviours will rely on this call to build their state
      foreach (var cms in scripts) {
        // Scripts get attackSpeed and targetMask here, so both must be assigned above before this
        // loop runs.
        cms.Setup(sourceEntity, State, Settings, movementData, instanceData, targetMask, attackSpeed);
      }

      // notify scripts of combat move beginning
      sourceEntity.PostSelfEvent(EventMessages.OnCombatMoveStarted, new CombatMoveEventArgs {
        Settings = Settings
      });

      Globals.Instance.Events.PostPersistentEvent(EventMessages.OnCombatMoveStarted, new CombatMoveEventArgs {
        Settings = Settings
      });

      //Play animation and audio after everything's setup up
      FireAnimation(startingAnimation, startAnimLoop, Settings.animationTimeScale * attackSpeed);

      // This reads the current game's player inventory whatever sourceEntity is; one charge of the
      // equipped magic item is used only when its CombatMoveName matches this move.
      YagaGame game = YagaGame.CurrentGame;
      Inventory inventory = game.Player.Inventory;
      if (!string.IsNullOrEmpty(inventory.EquippedMagicItem)) {
        Item equippedMagicItem = Globals.Content.Items.GetById(inventory.EquippedMagicItem);
        if (equippedMagicItem != null && equippedMagicItem.CombatMoveName == Settings.Name) {
          inventory.RemoveItem(inventory.EquippedMagicItem, sourceEntity, 1);
        }

        // The hand graphics are updated whenever a magic item id is equipped, even when it is not
        // used and even if the lookup returned null.
        EquipmentUtility equipment = sourceEntity.GetComponent<EquipmentUtility>();
        if (equipment) {
          equipment.SetMagicItemInHandGraphics(equippedMagicItem);
        }
      }
    }

    public void RecalculateAttackValues() {
      instanceData.attackValues = CombatRules.ComputeAttackValues(sourceEntity, damager, instanceData.weapon);
    }

    private bool GetTargetParryableState(Transform target) {
      // Only an entity tagged "ivan" can have its attacks parried; this returns false for every
      // other source.
      if (!sourceEntity.HasTag("ivan")) {
        return false;
      }
      if (target == null) {
        return false;
      }

      CharacterState characterState = target.GetComponent<CharacterState>();

      if (characterState == null) {
        return false;
      }

      if (characterState.HasActiveState(LifecycleState.Parryable)) {
        return true;
      }

      return false;
    }

    private bool IsControllerAJoystick(Entity sourceEntity) {
      PlayerController player = sourceEntity.GetComponent<PlayerController>();
      SupportedController currentController = YagaInput.GetCurrentYagaController(player);

      return currentController != SupportedController.Keyboard;
    }

    //Makes the character look at its target
    private void ForceFacingToTarget() {
      // Facing stops being forced once the animation reports RecoveryStart, so the character can
      // turn freely during recovery.
      if (State.CurrentTarget != null && sourceEntity != null && Settings.AutoAim && !State.PassedRecoveryStart) {
        Vector3 hitpointpos = State.CurrentTarget.position;
        Vector3 agentpos = sourceEntity.transform.position;
        Vector3 direction = hitpointpos - agentpos;
        movementData.InputDirection = direction.normalized;
        movementData.ComputeFacing(false);
      }
    }

    public override void OnUpdate() {
      base.OnUpdate();
      // Keep character facing a target if previously specified
      ForceFacingToTarget();
      // Runs every frame: inside EffectiveActionRange the animation's own translation is switched
      // off so the source does not walk into the target.
      KeepSourceAtDistanceFromTarget();
    }

    private void KeepSourceAtDistanceFromTarget() {
      if (State.CurrentTarget != null && sourceEntity != null) {
        float distanceToTarget =
          YagaMath.IsometricDistanceHack(State.CurrentTarget.position, sourceEntity.transform.position);

        if (distanceToTarget < Settings.EffectiveActionRange) {
          movementData.AnimationTranslationFlag = 0f;
        }
      }
    }

    public void EndCombatMove(bool playIdle = false) {
      // Cancel handlers run first so scripts can clean up before State and movement are reset in
      // OnCombatMoveEnded.
      OnCanceled();
      OnCombatMoveEnded(playIdle);
    }

    public void OnSourceEntityEvent(uint eventId, YagaEventArgs eventArgs) {
      foreach (var cms in scripts) {
        cms.OnSourceEntityEvent(eventId, eventArgs);
      }
    }

    public void OnSourceAnimationEvent(string animationName, string eventName,
      float floatParam, int intParam, string stringParam, string animationRawName
    ) {
      // Skip this animation for version without trim (Ivan_4way_1h_attack_6_trim -> Ivan_4way_1h_attack_6)
      if (animationName != State.CurrentAnimationName) return;

      // Only process events if we received a start
      if (eventName != "Start" && !started) return;

      switch (eventName) {
        case "Start":
          // A "Start" from any animation other than the starting one, or a repeated "Start", never
          // starts the move twice.
          if (startingAnimation == animationName && !started) {
            OnAnimationStart();
          }
          break;
        case "Complete":
          // With EndingAnimations null or empty, any matching animation's Complete or Interrupted
          // ends the move.
          if (IsEndingAnimation(animationName)) {
            // A natural finish falls back to idle, while an interruption leaves the animation to
            // whatever interrupted it.
            OnCombatMoveEnded(true);
          }
          break;
        case "Interrupted":
          if (IsEndingAnimation(animationName)) {
            OnCombatMoveEnded(playIdle: false);
          }
          break;
        case "RecoveryStart":
          State.PassedRecoveryStart = true;
          sourceEntity.PostSelfEvent(EventMessages.OnPassedCombatMoveRecoveryStart);
          break;
        case "Hurtbox":
          State.HurtboxEnabled = intParam == 1;
          sourceEntity.PostSelfEvent(HurtboxChangedEvent, new CollidersChangedEventArgs {
            Enabled = Convert.ToBoolean(intParam)
          });
          break;
        case "Colliders":
          State.CollidersEnabled = intParam == 1;
          sourceEntity.PostSelfEvent(EventMessages.OnCollidersChanged, new CollidersChangedEventArgs {
            Enabled = intParam == 1
          });
          break;
        case "Translation":
          var translationEnabled = intParam == 1;
          if (translationEnabled) {
            movementData.SetCombatMoveSpeed(Settings.Speed);
          } else {
            movementData.NullifySpeed();
          }
          break;
        case "InputBuffering":
          AllowsInputBuffering = intParam == 1;
          break;
        case "CancellableByDodge":
          CancellableByDodge = intParam == 1;
          break;
        case "EnableHammer":
          EnableHammer(intParam == 1);
          break;
        case "Parryable":
          sourceEntity.PostSelfEvent(EventMessages.OnParryableChanged, new ParryableEventArgs {
            Enabled = intParam == 1
          });
          break;
        case "IsTargetting":
          State.IsInTargetMode = intParam == 1;
          break;
        default:
          break;
      }

      // Scripts and VFX also see the events handled above, after State has already been updated by
      // the switch.
      OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

      // Check if we have a matching VFX
      TrySpawnVFX(animationName, eventName);
    }

    private void EnableHammer(bool enabled) {
      EquipmentUtility equipment = sourceEntity.GetComponent<EquipmentUtility>();
      equipment.SetHammerVisibility(enabled);
    }

    private bool IsEndingAnimation(string animationName) {
      return Settings.EndingAnimations == null || Settings.EndingAnimations.Count == 0 ||
        Settings.EndingAnimations.Contains(animationName);
    }

    private void OnAnimationStart() {      
      if (!string.IsNullOrEmpty(ActivatedSound)) {
        YagaAudioHelper.TryPlaySoundWithID(ActivatedSound, sourceEntity.gameObject);
      }

      // Script OnStart
      for (int i = 0; i < scripts.Length; i++) {
        // Disabled scripts skip the start, animation-event and end callbacks, but OnCanceled in
        // OnCanceled still reaches all of them.
        if (scripts[i].enabled == true) {
          scripts[i].OnCombatMoveStart();
        }
      }

      // Set after the scripts' OnCombatMoveStart so that only events arriving later are processed.
      started = true;
    }

    private void OnAnimationEvent(string animationName, string eventName, float floatParam,
      int intParam, string stringParam
    ) {
      // Script OnAnimationEvent
      for (int i = 0; i < scripts.Length; i++) {
        if (scripts[i].enabled == true) {
          scripts[i].OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
        }
      }
    }
    private void OnCanceled() {
      // Script OnCanceled
      foreach (var cms in scripts) {
        cms.OnCanceled();
      }

      // Always clears the parryable window, so a cancelled move never leaves the source parryable.
      sourceEntity.PostSelfEvent(EventMessages.OnParryableChanged, new ParryableEventArgs {
        Enabled = false
      });
    }

    private void OnCombatMoveEnded(bool playIdle) {
      State.Reset();
      movementData.Reset();

      SetDefaultAnimation(playIdle);
      for (int i = 0; i < scripts.Length; i++) {
        if (scripts[i].enabled == true) {
          scripts[i].OnCombatMoveEnd();
        }
      }

      // Send "combat move ended" message to clean-up
      sourceEntity.PostSelfEvent(EventMessages.OnCombatMoveEnded, new CombatMoveEndedEventArgs {
        Name = Settings.Name
      });

      // The GameObject goes back to the pool, so nothing on it may be used after this call.
      gameObject.Recycle();
    }

    private void FireAnimation(string startingAnimation, bool startAnimLoop, float animationTimeScale) {
      sourceEntity.ChangeAnimation(startingAnimation, startAnimLoop, animationTimeScale);
    }

    private void InitState(string startingAnimation) {
      State.Reset();
      State.CurrentAnimationName = startingAnimation;
    }

    private void SetDefaultAnimation(bool playIdle) {
      // If dead don't play the animation
      if (sourceEntity.IsDead) {
        return;
      }
      if (playIdle) {
        sourceEntity.ChangeAnimation("idle");
      }
    }
    #endregion

    #region Event Handling
    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs) {
      base.OnSelfEvent(eventId, eventArgs);

      if (eventId == EventMessages.OnSpawnMoveDamager) {
        // A parry needs an "ivan" source, a target in the Parryable state and a distance within
        // EffectiveActionRange; otherwise damagers spawn normally.
        bool isTargetParryable = GetTargetParryableState(State.CurrentTarget);
        bool isAttackParried = false;

        if (isTargetParryable && State.CurrentTarget != null) {
          isAttackParried = TryParryAttack();
        }

        if (isAttackParried) {
          ParryAttack(sourceEntity, State.CurrentTarget);
        } else {
          StartCoroutine(SpawnDamagerCoroutine(eventArgs));
        }
      }
    }

    private IEnumerator SpawnDamagerCoroutine(YagaEventArgs args) {
      // Melee moves use the on-hit count, others the flying count; spawns are 0.2 s apart, so
      // three damagers need 0.4 s.
      var damagerCount = Settings.MeleeAttack ? nrDamagersOnHit : nrFlyingDamagers;

      for (int i = 0; i < damagerCount; i++) {
        Vector2 attackDir = Settings.ForceHorizontalFacing ?
            new Vector2(movementData.Facing.x < 0 ? -1 : 1, 0) :
            movementData.Facing;

        // We want the user destination overwrite the default direction
        if (args != null) {
          // The event's direction overrides both facing choices; the cast assumes non-null args
          // are SpawnDamagerEventArgs.
          attackDir = (args as SpawnDamagerEventArgs).AttackDirection;
        }

        /* Predictive Attack:
         * Trigger a movement prediction if first ability is a melee attack with AnticipationTime setting set
         * Attack direction is normalized and scaled by attack final distance
         * so it will expand our agent's final position by how much he's attacking
         */
        if (State.CurrentTarget && Settings.AnticipationTime != 0) {
          //get distance between agent and target
          float targetDistance = Vector2.Distance(State.CurrentTarget.transform.position, sourceEntity.transform.position);
          //use distance to keep original facing if needed
          var anticipationCondition = targetDistance > Settings.MinAnticipationDistance;
          //if predicting, overwrite just the X and Y axis
          if (anticipationCondition) attackDir = (Vector2)GetTargetFuturePosition() - (Vector2)sourceEntity.transform.position;
        }

        SpawnDamager(attackDir);

        yield return new WaitForSeconds(0.2f);
      }
    }

    private void ParryAttack(Entity source, Transform target) {
      #region Push back and duration of stun calculations and params for events

      // The source's own move is ended first, and this recycles this GameObject.
      EndCombatMove();

      var enemyCombatMoves = target.GetComponent<CombatMoves>();
      enemyCombatMoves.ForceCancelActiveMove(playCancelVisual:true); 
      
      var targetStats = target.GetComponent<CharacterStats>();

      // Pushes back the source away from the target
      sourceEntity.PostSelfEvent(EventMessages.OnPushedBack, new PushbackEventArgs {
        Distance = 0.5f,
        PusherPosition = target.position, //convert from vector3 to vector2
        PushbackCurve = Globals.Instance.GameFeelTweakables.PushbackOnAttackedCurve,
        PusherWeight = targetStats[Stat.Weight]
      });

      var sourceStats = source.GetComponent<CharacterStats>();

      // Params for target entity
      Entity targetEntity = target.GetComponent<Entity>();

      // Pushes back the target
      targetEntity.PostSelfEvent(EventMessages.OnPushedBack, new PushbackEventArgs {
        Distance = 2f,
        PusherPosition = source.transform.position, //Vector3 to vector2
        PushbackCurve = Globals.Instance.GameFeelTweakables.PushbackOnAttackedCurve,
        PusherWeight = sourceStats[Stat.Weight]
      });

      // Stuns the target
      targetEntity.PostSelfEvent(EventMessages.OnStunned, new StunnedEventArgs {
        Duration = 2f
      });

      Globals.Instance.Events.PostPersistentEvent(
        EventMessages.OnPersistentParryEffect, new ParryEffectArgs {
          Source = source.transform,
          Target = target
        }
      );
      #endregion
    }

    private bool TryParryAttack() {
      float targetDistance = YagaMath.IsometricDistanceHack(sourceEntity.transform.position, State.CurrentTarget.position);

      if (targetDistance > Settings.EffectiveActionRange) {
        return false;
      }

      return true;
    }

    private void SpawnDamager(Vector2 direction) {
      DamagerID damagerPrefab = Globals.Content.Damagers.GetById(damager.DamagerName);
      if (damagerPrefab == null) {
        // Execution continues after the log, so a missing prefab will fail at Spawn below.
        YagaDebug.LogError("Damager " + damager.DamagerName + " prefab not found");
      }

      Vector3 spawnOffset = damager.DamagerData.Offset;

      // Handles the damagers offset for both flying and melee projectiles by
      // adding an offset depending on the sign of local character direction
      // (up, down, left, right)
      spawnOffset.x *= Mathf.Sign(sourceEntity.transform.localScale.x);

      // The spawn point is pushed DirectionalOffset units along the attack direction, on top of
      // the fixed offset.
      Vector3 spawnPos = sourceEntity.transform.position + (Vector3)(direction.normalized * damager.DamagerData.DirectionalOffset);

      DamagerID damagerInstance = damagerPrefab.Spawn(spawnPos + spawnOffset);

      foreach (var cm in scripts) {
        // Scripts see the damager before SetProperties and Configure run, and again afterwards
        // with the attack component, which can be null.
        cm.OnDamagerPreConfig(damagerInstance.gameObject);
      }

      var attack = damagerInstance.GetComponent<DamagerAttackScript>();
      var attackValues = instanceData.attackValues;

      if (attack) {
        attack.SetProperties(damager.DamagerData, attackValues, instanceData, nrDamagersOnHit);
      }

      if (attack)
        attack.Configure(sourceEntity, Settings, direction, targetMask, State.CurrentTarget);

      foreach (var cm in scripts) {
        cm.OnDamagerPostConfig(attack);
      }
      TryHighlightTarget();
    }

    private void TryHighlightTarget() {
      if (State.CurrentTarget != null && Settings.HighlightTargetOnDamagerSpawned) {
        float targetDistance = YagaMath.IsometricDistanceHack(
          sourceEntity.transform.position, State.CurrentTarget.position);
        // The target is only highlighted within SearchTargetRange, the same range used to pick it.
        if (targetDistance > Settings.SearchTargetRange) {
          return;
        }

        var targetEntity = State.CurrentTarget.GetComponent<Entity>();

        targetEntity.PostSelfEvent(EventMessages.OnHighlightTargetRequest);
      }
    }
    #endregion

    #region Visual FX
    public void PreLoadVFXs() {
      foreach (var vfxData in VFXs) {
          // One instance of each effect is pooled ahead so the first use does not need to
          // instantiate.
          vfxData.Effect.PreloadInObjectPool(1);
      }
    }

    private void TrySpawnVFX(string animationName, string eventName) {
      foreach (var vfxData in VFXs) {
        if (vfxData.AnimationEvent == eventName) {
          var trimmedAnimationName = animationName;

          if (vfxData.Orientation == VFXOrientation.Full360) {
            // Only Full360 effects compare against the trimmed name, so one entry covers every
            // directional variant.
            trimmedAnimationName = YagaAnimsHelper.TrimModifiedAnimationName(animationName);
          }

          if (vfxData.Animation == trimmedAnimationName) {
            SpawnVFX(vfxData.Effect, vfxData.Orientation, vfxData.ShouldMoveWithSource);
          }
        }
      }
    }

    private void SpawnVFX(GameObject effect, VFXOrientation orientation, bool ShouldMoveWithSource) {
      GameObject vfx = effect.Spawn(sourceEntity.transform.position);

      if (ShouldMoveWithSource) {
        vfx.transform.parent = sourceEntity.transform;
        // A parented effect is snapped onto the source so it stays centred as the source moves.
        vfx.transform.localPosition = Vector2.zero;
      }

      var vfxBehaviour = vfx.GetComponent<VFXBehaviour>();

      if (vfxBehaviour) {
        vfxBehaviour.SetPlayerMovementData(movementData);
      }

      // tie the character's isometric object to source so the effect follows them
      var isometricObject = vfx.GetComponent<IsometricObject>();
      if (isometricObject) {
        isometricObject.Target = sourceEntity.transform;
      }

      // Set scale
      var localScale = sourceEntity.transform.localScale;
      // Copying the source's scale mirrors the effect together with a flipped character.
      vfx.transform.localScale = localScale;

      //Rotation
      switch (orientation) {
        case VFXOrientation.Full360:
          RotateVFX(vfx);
          break;
        case VFXOrientation.LeftRight:
          break;
      }

      // animation speed
      var anim = vfx.GetComponent<Entity>();
      if (anim) {
        //Adapt vfx speed to player's
        anim.PostSelfEvent(
          EventMessages.OnAnimationChangeRequested,
          new AnimationChangingEventArgs {
            TimeScale = Settings.animationTimeScale * attackSpeed
          }
        );
      }
    }

    private void RotateVFX(GameObject vfx) {
      var angle = Mathf.Atan2(movementData.Facing.y, movementData.Facing.x);
      angle *= Mathf.Rad2Deg;

      vfx.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
      // Only the facing-derived y and z are kept, with x forced to a fixed 60-degree tilt.
      vfx.transform.localRotation = Quaternion.Euler(60.0f, vfx.transform.rotation.eulerAngles.y, vfx.transform.rotation.eulerAngles.z);
    }
    #endregion

    #region Agent Overload
    private Vector3 GetTargetFuturePosition() {
      //get enemy movement data
      var targetMovementData = State.CurrentTarget.GetComponent<MovementData>();
      Vector3 targetFacing = new Vector3 {
        x = targetMovementData.Facing.x,
        y = targetMovementData.Facing.y
      };

      // Speed is clamped to 1..4; speed 3 with AnticipationTime 0.5 predicts 1.5 units along the
      // target's facing.
      float enemyDesiredSpeedMagnitude = Mathf.Clamp(targetMovementData.DesiredSpeed.magnitude, 1, 4);
      Vector3 projectedMovement = targetFacing.normalized * enemyDesiredSpeedMagnitude * Settings.AnticipationTime;
      Vector3 projectedPosition = State.CurrentTarget.position + projectedMovement;

      return projectedPosition;
    }
    #endregion
  }
}
