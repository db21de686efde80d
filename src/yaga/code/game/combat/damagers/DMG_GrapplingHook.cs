/*
 * A hook projectile that flies out along the source's facing, then turns back and drags either the
 * hit target toward the source or the source toward the hook. Each OnUpdate runs in a fixed order:
 * it sets the speed from a curve at elapsedTime, advances time, starts the return once that speed
 * is zero, re-aims at the source and checks for a catch while returning, then moves whichever side
 * is being pulled and stretches the chain mesh between source and hook. A catch happens when the
 * hook is close to the source, when it touches the source's layer near it, when it stalls for over
 * a second, or when the combat move is cancelled. Catching stuns and may push back the target,
 * restores the source's control, raises OnHookReturned and finishes the damager.
 */
using System;
using System.Collections;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.components;
using yaga.code.game.combat.datatypes;
using yaga.code.game.effects;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace yaga.code.game.combat.damagers
{
	internal class DMG_GrapplingHook : DMG_Projectile
	{
		public delegate void HookReturnedHandler();

		/// <summary>
		/// Invoked from CatchHook only, so it does not fire when the damager finishes by another
		/// path.
		/// </summary>
		public HookReturnedHandler OnHookReturned;
		public GameObject ChainMeshPrefab;
		public GameObject VFXOnCaught;
		/// <summary>
		/// Selects which side is pulled when an enemy is hit; see HandleHitEnemy.
		/// </summary>
		[HideInInspector] public HookBehaviourType HookBehaviourType = HookBehaviourType.HookBehaviourTypeDefault;
		[HideInInspector] public bool ShouldDoPushback = false;
		[HideInInspector] public float PushbackDistance = 5f;
		/// <summary>
		/// Mask used by HandleHitEnvironment to find the first surface between the source and the
		/// hook.
		/// </summary>
		public LayerMask environmentMask;

		private ChainMesh chainMesh;

		/// <summary>
		/// Evaluated at elapsedTime while the hook flies out; the return curve serves both the
		/// hook's return speed and the pull force on a dragged target.
		/// </summary>
		private AnimationCurve outgoingSpeedCurve;
		private AnimationCurve returnSpeedCurve;

		/// <summary>
		/// Sent as the Duration of the StunnedEvent posted to the target when the hook is caught.
		/// </summary>
		private float stunDurationEnemy = 0f;
		private float stunDurationIvan = 0f;
		private float chainWidth;
		private Vector2 chainHandOffset;

		/// <summary>
		/// Set to 1 in Initialize and forced to 0 while the source is being pulled, which stops the
		/// hook so the source travels to it.
		/// </summary>
		private float speedMultiplier;
		private float currentSpeed;
		private float elapsedTime;
		private Vector2 direction;

		private bool isReturning = false;
		private bool ivanBeingPulled = false;
		private bool enemyBeingPulled = false;
		private GameObject trailGO;

		/// <summary>
		/// The entity hooked or dragged; TryStunPulledEntity and TryPushbackPulledEntity act on it,
		/// and DecoupleDraggedEntity clears it.
		/// </summary>
		private Entity targetEntity = null;

		private Vector3 lastTargetPosition;

		/// <summary>
		/// Holds how far the hook itself moved since the previous pull update; CheckCatchCondition
		/// reads it to detect a stalled pull.
		/// </summary>
		private float targetTravelledSinceLastFrame;
		/// <summary>
		/// Grows while that distance is below epsilon and resets as soon as the hook moves; above
		/// one second the hook is caught.
		/// </summary>
		private float secondsWithNoTravel;

		/// <summary>
		/// Used both as the direct catch distance and as the radius of the overlap test near the
		/// source.
		/// </summary>
		private const float CatchDistance = 0.7f;

		public override void SetProperties(DamagerData data, AttackValues damageValues, CombatMoveInstanceData instanceData, float entityNrAttack)
		{
			// Copies the hook tuning from the damager data before the base class applies the rest.
			outgoingSpeedCurve = data.GrapplingHookOutgoingSpeed;
			returnSpeedCurve = data.GrapplingHookReturnSpeed;
			stunDurationEnemy = data.GrapplingHookStunDurationEnemy;
			stunDurationIvan = data.GrapplingHookStunDurationIvan;
			chainWidth = data.GrapplingHookChainWidth;
			chainHandOffset = data.GrapplingHookChainHandOffset;

			base.SetProperties(data, damageValues, instanceData, entityNrAttack);
		}

		public override void Initialize()
		{
			base.Initialize();

			// Resets the flight state so a pooled hook starts its outgoing curve from time zero at
			// full speed.
			elapsedTime = 0;
			isReturning = false;
			speedMultiplier = 1f;

			AddToProCamera();
		}

		protected override void OnAttackConfigured()
		{
			base.OnAttackConfigured();
			// GetHammerTrail always returns a root object, so the trail root is parented under the
			// hook as its first child even when no enhancement adds visuals.
			trailGO = GetHammerTrail(instanceData.weapon, AttackData.Powershot);

			if (trailGO)
			{
				trailGO.transform.SetParent(transform, false);
				trailGO.transform.localPosition = new Vector3(-0.01f, 0.45f, 0);
				trailGO.transform.SetSiblingIndex(0);
			}
		}

		public override void SetupInitialFlightData()
		{
			base.SetupInitialFlightData();

			SetInitialDirection();
			RotateBodyToDirection();
			UpdateSpeed();
			SpawnChainMesh();

			// Seeded above epsilon because only the pull updates refresh it; a hook that returns
			// without pulling anything never starts the stall timer.
			targetTravelledSinceLastFrame = 10;
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			UpdateSpeed();
			UpdateTime();
			// Runs after UpdateSpeed so it sees this frame's speed: if the outgoing curve
			// evaluates to 0 at, say, 0.5 s, the return starts now and the next frame evaluates
			// the return curve at the same, unreset elapsedTime.
			CheckReturnCondition();

			if (isReturning)
			{
				// Re-aimed every frame so the returning hook follows the source as it moves.
				SetDirectionToPlayer();
				CheckCatchCondition();
			}

			if (ivanBeingPulled)
			{
				// Starts a new position coroutine each frame toward the hook's current position.
				UpdateIvanPosition(AttackData.SourceEntity);
			}

			if (enemyBeingPulled && targetEntity != null)
			{
				UpdateEntityPosition(targetEntity);
			}

			UpdateChainMesh();
		}

		private void SpawnChainMesh()
		{
			// Taken from the pool here and recycled in OnFinished.
			chainMesh = ChainMeshPrefab.Spawn().GetComponent<ChainMesh>();
			chainMesh.Init(chainWidth, chainHandOffset);
		}

		private void UpdateChainMesh()
		{
			chainMesh.UpdateStartEndPositions(AttackData.SourceEntity.transform.position, transform.position);
		}

		protected override void OnHit(Entity other, Vector2 direction)
		{
			base.OnHit(other, direction);

			HandleEntityHit(other);
		}

		protected override void OnFinished(bool destroy = true)
		{
			// Runs before the base finish so a dragged entity gets its colliders and control back
			// before the hook goes away.
			DecoupleDraggedEntity();

			if (chainMesh)
			{
				chainMesh.gameObject.Recycle();
			}

			base.OnFinished(destroy);
		}

		private void HandleEntityHit(Entity other)
		{
			// A GameObject has a single layer, so at most one of these branches runs for a given
			// hit.
			if (other.gameObject.layer == LayerMask.NameToLayer("Enemy"))
			{
				HandleHitEnemy(other);
			}

			if (other.gameObject.layer == LayerMask.NameToLayer("Environment")
			    || other.gameObject.layer == LayerMask.NameToLayer("Default")
			    || other.gameObject.layer == LayerMask.NameToLayer("EnvironmentBox")
			    || other.gameObject.layer == LayerMask.NameToLayer("Hitable_Environment")
			)
			{
				HandleHitEnvironment(other);
			}

			if (other.gameObject.layer == LayerMask.NameToLayer("Damager"))
			{
				HandleHitDamager(other);
			}
		}

		private void HandleHitDamager(Entity other)
		{
			// Only a damager tagged ivan_hammer reacts; it is dragged back like a light enemy.
			if(other.HasTag("ivan_hammer"))
			{
				this.PullEntityToIvan(other);
			}
		}

		private void HandleHitEnemy(Entity other)
		{
			CharacterStats otherStats = other.GetComponent<CharacterStats>();
			CharacterStats ivanStats = AttackData.SourceEntity.GetComponent<CharacterStats>();

			switch (this.HookBehaviourType)
			{
				case HookBehaviourType.HookBehaviourTypeDefault:
					Rigidbody2D enemyRigidbody = other.GetComponent<Rigidbody2D>();
					// Example: a source weight of 10 against a target of 15 pulls the source to
					// the target; equal weights pull the target in. The rigidbody test matches
					// only when the constraints equal exactly FreezeRotation plus FreezePosition.
					if (ivanStats[Stat.Weight] < otherStats[Stat.Weight] || ( enemyRigidbody != null && enemyRigidbody.constraints == (RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePosition)))
					{
						//vai do Ivan até o objetivo
						PullIvanToEntity(other);
					}
					else
					{
						//vai do objetivo até o Ivan (inimigo e construções leves)
						PullEntityToIvan(other);
					}
					break;
				case HookBehaviourType.HookBehaviourTypeHeavyNoPull:
					// A heavier target is not moved, but it is kept as targetEntity so the catch
					// still stuns it while the hook returns empty.
					if (ivanStats[Stat.Weight] >= otherStats[Stat.Weight])
					{
						//vai do objetivo até o Ivan
						PullEntityToIvan(other);
					}
					else
					{
						//não puxa o objetivo
						targetEntity = other;
						ReturnToPlayer();
					}
					break;
				case HookBehaviourType.HookBehaviourTypeAllPullIvan:
					//vai do Ivan até o objetivo (Barris e Crates)
					PullIvanToEntity(other);
					break;
			}

			// Posted for every enemy hit, after the pull choice has been made.
			AttackData.SourceEntity.PostSelfEvent((uint)CoreEventType.HookHitEvent, new HookHitEventArgs() {
				Source = AttackData.SourceEntity,
				Target = other
			});
		}

		private void PullEntityToIvan(Entity entity)
		{
			if (YagaGame.CurrentGame != null)
			{
				YagaGame.CurrentGame.Achievements.PullEnemy();
			}

			enemyBeingPulled = true;
			targetEntity = entity;
			// Restarting elapsedTime makes the return curve, which drives both the hook and the
			// pull force, start from its beginning.
			elapsedTime = 0f;
			ReturnToPlayer();
		}

		private void PullIvanToEntity(Entity other)
		{
			ivanBeingPulled = true;
			targetEntity = other;
			elapsedTime = 0f;
			// Disables the source's PlayerController and turns its colliders into triggers so it
			// passes through obstacles while dragged; CatchHook reverses this.
			ConfigureEntityPulled(AttackData.SourceEntity, true);
		}

		private void UpdateEntityPosition(Entity entity)
		{
			Vector3 myPosition = transform.position;
			// Measured from the hook's own position, which stays put while the source is pulled
			// and moves while a target is reeled in.
			targetTravelledSinceLastFrame = Vector2.Distance(lastTargetPosition, myPosition);
			lastTargetPosition = myPosition;

			Vector3 targetAwardsPosition = entity.transform.position;

			Vector3 dir = (myPosition - targetAwardsPosition).normalized;
			// The force is the return curve at elapsedTime along the unit vector from the target
			// to the hook; a target without MovementData is not moved by the hook.
			float _force = returnSpeedCurve.Evaluate(elapsedTime);

			Vector3 speed = _force * dir;

			MovementData targetMovementData = entity.GetComponent<MovementData>();
			if (targetMovementData != null)
			{
				targetMovementData.SetDesiredSpeed(speed);
				targetMovementData.AnimationTranslationFlag = 1.0f;
			}
		}

		private void UpdateIvanPosition(Entity ivan)
		{
			Vector3 myPosition = transform.position;
			targetTravelledSinceLastFrame = Vector2.Distance(lastTargetPosition, myPosition);
			lastTargetPosition = myPosition;

			Vector3 ivanPosition = ivan.transform.position;

			Vector3 dir = (myPosition - ivanPosition).normalized;
			float _force = returnSpeedCurve.Evaluate(elapsedTime);

			Vector3 speed = _force * dir;

			// The source is moved by setting its transform directly through a coroutine rather
			// than through a desired speed.
			StartCoroutine(EntityPositionOverride(ivan, myPosition));
		}

		private IEnumerator EntityPositionOverride(Entity entity, Vector3 targetPos)
		{
			// Moves at 25 units per second of the entity's game time: for a distance of 5 and a
			// frame of 0.02 s, i grows by 0.1 per frame, so the move takes ten frames, and the
			// clamp lands it exactly on targetPos.
			float speed = 25;
			Transform entityTransform = entity.transform;
			Vector3 initialPos = entity.transform.position;

			float distance = Vector3.Distance(initialPos, targetPos);

			for (float i = 0; i <= 1f;)
			{
				entityTransform.position = Vector3.Lerp(initialPos, targetPos, i);

				if (i >= 1f)
				{
					break;
				}

				yield return null;
				i = Mathf.Clamp01(i + YagaTime.GetElapsedGameTime(entity) * speed / distance);
			}
		}

		private void HandleHitEnvironment(Entity other)
		{
			Vector3 ivanPosition = AttackData.SourceEntity.transform.position;
			// The probe circle has radius 0.4 and advances in steps of 0.2 units.
			float size = 0.4f;

			// The EnvironmentGap layer is combined with environmentMask, so this mask covers both.
			LayerMask noEnvLayer = (int)environmentMask | (1 << LayerMask.NameToLayer("EnvironmentGap"));

			Collider2D collider = null;
			float distance = (transform.position - ivanPosition).magnitude;

			float stepSize = 0.0f;
			float step = 0.2f;

			Vector3 pos = ivanPosition;

			// Marches from the source toward the hook until the probe touches environmentMask;
			// Lerp clamps its factor at 1, so with no hit the probe ends on the hook and the loop
			// stops. For a distance of 3 this is at most 15 probes.
			while (collider == null && Vector3.Distance(pos, transform.position) > Mathf.Epsilon)
			{
				stepSize += step;
				pos = Vector2.Lerp(ivanPosition, transform.position, stepSize / distance);

				collider = Physics2D.OverlapCircle(pos, size, environmentMask);
				YagaDebug.DrawCircle(pos, size, Color.HSVToRGB(stepSize / distance, 1, 1), 10f);

			}

			transform.position = pos;
			
			// Recomputed from the moved hook so the step fraction of the second loop spans from
			// the hook back to the source.
			distance = (transform.position - ivanPosition).magnitude;

			stepSize = 0.0f;
			
			collider = Physics2D.OverlapCircle(pos, size, noEnvLayer);
			
			// Then steps back towards the source until the circle no longer overlaps the combined
			// mask, so the dragged source does not stop inside it.
			while (collider != null && Vector3.Distance(pos, ivanPosition) > Mathf.Epsilon)
			{
				stepSize += step;
				pos = Vector2.Lerp(transform.position, ivanPosition, stepSize / distance);

				collider = Physics2D.OverlapCircle(pos, size, noEnvLayer);
				
				YagaDebug.DrawCircle(pos, size, Color.HSVToRGB(stepSize / distance, 1, 1), 10f);

			}

			transform.position = pos;
			
			// The hook now sits just before the surface, and the source is dragged to it.
			PullIvanToEntity(other);

			//First Hook to environment generates my screenshake
			Globals.Instance.Events.PostPersistentEvent((uint)CoreEventType.CameraShakeEvent, new CameraShakeEventArgs() {Type = ShakeType.Tiny});
		}

		/// <summary>
		/// Public entry that catches the hook at once, with the same stun, pushback and cleanup as
		/// a normal catch.
		/// </summary>
		public void CombatMoveCanceled()
		{
			CatchHook();
		}

		private void CheckCatchCondition()
		{
			Vector3 sourcePosition = AttackData.SourceEntity.transform.position;
			float distance = Vector2.Distance(sourcePosition, transform.position);

			if (targetTravelledSinceLastFrame < Mathf.Epsilon)
			{
				//Takes the collider of the pulled object to the position that the projectile stoped (most of the time because collided with something that doesnt collide with the pulled object)
				secondsWithNoTravel += YagaTime.GetElapsedGameTime(entity);
				
				if (secondsWithNoTravel > 1f)
				{
					CatchHook();
					return;
				}
			}
			else
			{
				secondsWithNoTravel = 0f;
			}

			if (distance < CatchDistance)
			{
				CatchHook();
				return;
			}

			//When the distance is close enough try cathing the hook
			if (distance < 2.1f)
			{
				// Within 2.1 units, anything on the source's layer overlapping a CatchDistance
				// circle at the hook's collider center also counts as a catch.
				int layerMask = 1 << AttackData.SourceEntity.gameObject.layer;
				int collisions = Physics2D.OverlapCircleNonAlloc(GetColliderCenter(), CatchDistance, hits, layerMask);
				if (collisions > 0)
				{
					CatchHook();
					return;
				}
			}
		}

		private void CatchHook()
		{
			// Must run before OnFinished, whose DecoupleDraggedEntity clears targetEntity;
			// afterwards the stun and pushback would find no target.
			TryStunPulledEntity();
			TryPushbackPulledEntity();

			if (ivanBeingPulled)
			{
				// Gives the source back its PlayerController and solid colliders.
				ConfigureEntityPulled(AttackData.SourceEntity, false);
			}

			if (OnHookReturned != null)
			{
				OnHookReturned();
			}

			RemoveFromProCamera();
			DecoupleTrail();
			OnFinished(true);
		}

		/// <summary>
		/// true disables the PlayerController and sets colliders to triggers, false restores both;
		/// a null entity is ignored, and one without a PlayerController only has its colliders
		/// changed.
		/// </summary>
		private void ConfigureEntityPulled(Entity entity, bool isBeginPulled)
		{
			if (entity == null)
			{
				return;
			}

			PlayerController controller = entity.GetComponent<PlayerController>();

			if (controller)
			{
				controller.enabled = !isBeginPulled;
			}

			entity.CollidersSetTrigger(isBeginPulled);
		}

		public void DecoupleDraggedEntity()
		{
			if (targetEntity)
			{
				ConfigureEntityPulled(targetEntity, false);
				enemyBeingPulled = false;
				targetEntity = null;
			}
		}

		private void TryStunPulledEntity()
		{
			// Damagers such as a retrieved hammer are not stunned.
			if (targetEntity == null ||
			    targetEntity.gameObject.layer == LayerMask.NameToLayer("Damager"))
			{
				return;
			}

			targetEntity.PostSelfEvent((uint) CoreEventType.StunnedEvent, new StunnedEventArgs() {Duration = stunDurationEnemy});

			Globals.Instance.Events.PostPersistentEvent((uint)CoreEventType.HookStunTargetEvent, new HookStunedTargetEventArgs() { HookTarget = targetEntity });
		}

		private void TryPushbackPulledEntity()
		{
			// Runs only when ShouldDoPushback is set, and never for damagers; the pusher's weight
			// comes from the source's stats.
			if (targetEntity == null ||
			    ShouldDoPushback == false ||
			    targetEntity.gameObject.layer == LayerMask.NameToLayer("Damager"))
			{
				return;
			}

			targetEntity.PostSelfEvent((uint)CoreEventType.PushedBackEvent, new PushbackEventArgs()
			{
				Distance = PushbackDistance,
				PusherPosition = transform.position,
				PushbackCurve = Globals.Instance.GameFeelTweakables.PushbackCurve,
				PusherWeight = AttackData.SourceEntity.GetComponent<CharacterStats>()[Stat.Weight]
			});
		}

		private void CheckReturnCondition()
		{
			// Exact zero compare: the return starts when the outgoing curve evaluates to exactly
			// 0, or when speedMultiplier is 0 because the source is being pulled.
			if (currentSpeed == 0 && !isReturning)
			{
				ReturnToPlayer();
			}
		}

		private void ReturnToPlayer()
		{
			isReturning = true;
			SetDirectionToPlayer();
		}

		private void SetDirectionToPlayer()
		{
			Vector3 sourcePosition = AttackData.SourceEntity.transform.position;
			direction = (sourcePosition - transform.position).normalized;
		}

		private void RotateBodyToDirection()
		{
			Transform body = this.transform.Find("body");
			float angle = Mathf.Atan2(direction.y, direction.x);
			angle *= Mathf.Rad2Deg;

			body.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
		}

		private void SetInitialDirection()
		{
			MovementData sourceMovementData = AttackData.SourceEntity.GetComponent<MovementData>();
			Vector2 sourceFacingVector = sourceMovementData.Facing;
			direction = sourceFacingVector;
		}

		private void UpdateSpeed()
		{
			AnimationCurve _curveSpeed = GetCurrentCurveSpeed();
			currentSpeed = _curveSpeed.Evaluate(elapsedTime);
			// Example: a curve value of 12 with a multiplier of 1 and a RangeMultiplier of 1.5
			// gives a speed of 18 along direction.
			currentSpeed *= speedMultiplier * damageValues.RangeMultiplier;
			Vector2 projectileSpeed = currentSpeed * direction;

			movementData.AnimationTranslationFlag = 1.0f;
			SetProjectileSpeed(projectileSpeed);
		}

		private AnimationCurve GetCurrentCurveSpeed()
		{
			if (ivanBeingPulled)
			{
				// Zeroing happens here as a side effect, so once the source is pulled the hook
				// stays at speed 0 for the rest of its flight.
				speedMultiplier = 0.0f;
			}

			return isReturning ? returnSpeedCurve : outgoingSpeedCurve;
		}

		private void UpdateTime()
		{
			Entity sourceEntity = AttackData.SourceEntity;
			// Uses the source's game time, so the hook's curves follow the source's time scale.
			elapsedTime += YagaTime.GetElapsedGameTime(sourceEntity);
		}

		private void AddToProCamera()
		{
			var camera = Globals.Instance.InGameCamera;
			ProCamera2D proCamera2D = camera.GetComponent<ProCamera2D>();
			// Adds the hook as a ProCamera2D target with full horizontal and vertical influence
			// and no transition time; RemoveFromProCamera takes it out on catch.
			proCamera2D.AddCameraTarget(this.transform, 1, 1, 0, default(Vector2));
		}

		private void RemoveFromProCamera()
		{
			var camera = Globals.Instance.InGameCamera;
			ProCamera2D proCamera2D = camera.GetComponent<ProCamera2D>();
			proCamera2D.RemoveCameraTarget(this.transform, 0);
		}

		private GameObject GetHammerTrail(Weapon currentWeapon, bool powershot)
		{
			// A new root is created on each call, and each forged enhancement adds its powershot
			// trail when this is a powershot and one is defined, otherwise its normal trail if
			// defined.
			GameObject trailRoot = new GameObject("trail_root");

			foreach (string enhancementId in currentWeapon.Data.ForgedEnhancements)
			{
				var def = Globals.Content.Enhancements.GetById(enhancementId);

				if (!def || powershot == false || def.WeaponPowershotTrailVisuals == null)
				{
					if (def && def.WeaponTrailVisuals != null)
					{
						def.WeaponTrailVisuals.Spawn(trailRoot.transform);
					}
				}
				else
				{
					def.WeaponPowershotTrailVisuals.Spawn(trailRoot.transform);
				}
			}

			return trailRoot;
		}

		private void DecoupleTrail()
		{
			if (!trailGO)
			{
				return;
			}

			// Detached first so the trail stays in the world after the hook is recycled; the
			// HammerTrail component is removed and the self-destruct countdown started.
			trailGO.transform.parent = null;

			var trail = trailGO.GetComponentInChildren<HammerTrail>();

			if (trail)
			{
				GameObject.Destroy(trail);
			}

			var trailDestruct = trailGO.GetComponentInChildren<HammerTrailSelfdrestuct>();

			if (trailDestruct)
			{
				trailDestruct.StartCountdown = true;
			}

			GameObject.Destroy(trailGO);
			// Unity defers Destroy to the end of the frame, so the trail's position can still be
			// read here.
			VFXOnCaught.Spawn(trailGO.transform.position);
		}

		protected override bool IgnoresShield()
		{
			// The hook's hits are not blocked by shields.
			return true;
		}
	}
}
