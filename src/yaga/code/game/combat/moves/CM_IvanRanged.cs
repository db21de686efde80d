/*
 * Runs the hammer throw. A start effect spawns at once. When "ranged_start" completes, the move
 * switches to the looping animation, loop effect and loop sound, and the "Powershot" event decides
 * whether the throw is charged. Each update checks whether the ranged button that began the move
 * is still held. On release, EndRangedLoop picks the end animation, applies the power-shot
 * multipliers, aims at a nearby target when not in target mode, and stops the sound. When the
 * thrown damager is built, the flying-hammer component and hammer sprites are added to it, and the
 * HammerReleased event is posted afterwards.
 */
using FMOD.Studio;
using Spine.Unity;
using System;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.audio;
using yaga.code.game.behaviours;
using yaga.code.game.combat.damagers;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
	internal class CM_IvanRanged : CombatMoveScript
	{
		/// <summary>
		/// Damage and range are multiplied onto the damager's current values; attack speed replaces
		/// its value. E.g. a damage multiplier of 1 becomes 2.
		/// </summary>
		public float PowerShotDamageMultiplier = 2;
		public float PowerShotRangeMultiplier = 1.5f;
		public float PowerShotAttackSpeedMultiplier = 1.5f;

		public GameObject VFXStartPrefab;
		public GameObject VFXLoopPrefab;

		[Header("Sounds")]
		[FMODUnity.EventRef]
		public string SfxStart;

		[FMODUnity.EventRef]
		public string SfxLoop;

		[FMODUnity.EventRef]
		public string SfxRelease;

		[FMODUnity.EventRef]
		public string SfxReleaseCharged;

		private GameObject vfxStart;
		/// <summary>
		/// The effects' entities are kept so each frame can post PlayCurrentAnimation to them.
		/// </summary>
		private Entity vfxStartEntity;
		private GameObject vfxLoop;
		private Entity vfxLoopEntity;
		/// <summary>
		/// Holds whichever sound is current: the start sound, then the loop sound.
		/// </summary>
		private AudioEventInstance activeSfx;
		public float PowershotDelay;
		public float PowershotDuration;

		private InputData inputData;
		private uint buttonId;
		private bool powershotOn;
		private PlayerController playerController;

		public override void OnCombatMoveStart()
		{
			base.OnCombatMoveStart();

			inputData = sourceEntity.GetComponent<InputData>();
			buttonId = inputData.LastButtonPressedId;

			playerController = sourceEntity.GetComponent<PlayerController>();

			SpawnVFX(VFXStartPrefab, ref vfxStart, ref vfxStartEntity);
		}

		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

			if (animationName == "ranged_end" && eventName == "Start")
			{
				YagaAudioHelper.TryPlaySoundWithID(
						SfxRelease,
						 sourceEntity.gameObject,
						 playOnMultipleListeners: true);
			}

			if (animationName == "ranged_end_charged" && eventName == "Start")
			{
				YagaAudioHelper.TryPlaySoundWithID(
						SfxReleaseCharged,
						 sourceEntity.gameObject,
						 playOnMultipleListeners: true);
			}

			if (animationName == "ranged_start")
			{
				switch (eventName)
				{
					case "Start":
						// The sound starts only when none is valid, so repeated Start events do
						// not stack copies.
						if (!activeSfx.isValid())
						{
							activeSfx = YagaAudioHelper.TryPlaySoundWithID(
								SfxStart,
								 sourceEntity.gameObject,
								 playOnMultipleListeners: true);
						}
						break;

					case "Complete":
						if (activeSfx.isValid())
						{
							activeSfx.stop(STOP_MODE.IMMEDIATE);
						}
						activeSfx = YagaAudioHelper.TryPlaySoundWithID(
								SfxLoop,
								 sourceEntity.gameObject,
								 playOnMultipleListeners: true);

						StartLoop();
						break;

					case "Powershot":
						// An int parameter of 1 turns the power shot on, anything else off; it
						// decides the end animation, the damage multipliers and the spiral sprite.
						powershotOn = intParam == 1;
						break;
				}
			}

			// The cursor trail shape comes from the equipped hammer.
			if (eventName == "IsTargetting" && intParam == 1)
			{
				playerController.EnableCursorTrail(true);
				playerController.SetCursorTrailType(GetCursorType());
			}
		}

		private void StartLoop()
		{
			ChangeEntityAnimation("ranged_loop", true);

			SpawnVFX(VFXLoopPrefab, ref vfxLoop, ref vfxLoopEntity);

			TryDestroyStartVFX();
		}

		private void SpawnVFX(GameObject vfxPrefab, ref GameObject vfx, ref Entity vfxEntity)
		{
			vfx = vfxPrefab.Spawn(sourceEntity.transform.position);
			VFXBehaviour behaviour = vfx.GetComponent<VFXBehaviour>();
			// The effect receives the player's movement data.
			behaviour.SetPlayerMovementData(movementData);

			vfxEntity = vfx.GetComponent<Entity>();
			// The effect animates at settings.animationTimeScale times attackSpeed; e.g. 1 and 1.5
			// give 1.5, keeping it in step with the attack.
			vfxEntity.PostSelfEvent(YagaEvents.PlayDefaultAnimation, new AnimationChangingEventArgs
			{
				TimeScale = settings.animationTimeScale * attackSpeed
			});
		}

		private void TryDestroyStartVFX()
		{
			if (vfxStart)
			{
				vfxStart.Recycle();
				// Set to null after recycling so later calls and the update's position code skip
				// it.
				vfxStart = null;
			}
		}

		public override void OnUpdate()
		{
			base.OnUpdate();


			if (inputData == null) return;

			bool rangedIsPressed = inputData.RangedIsPressed;
			// Release, or a press of another button since the move began, ends the loop.
			if (!rangedIsPressed || (rangedIsPressed && inputData.LastButtonPressedId != buttonId))
			{
				EndRangedLoop();
			}

			// Updates the position of the VFX
			if (vfxStart)
			{
				// While an effect exists, both the entity and the effect replay their current
				// animation, and the effect is moved onto the entity's position.
				sourceEntity.PostSelfEvent(YagaEvents.PlayCurrentAnimation);
				vfxStartEntity.PostSelfEvent(YagaEvents.PlayCurrentAnimation);
				vfxStart.transform.position = sourceEntity.transform.position;
			}
			if (vfxLoop)
			{
				sourceEntity.PostSelfEvent(YagaEvents.PlayCurrentAnimation);
				vfxLoopEntity.PostSelfEvent(YagaEvents.PlayCurrentAnimation);
				vfxLoop.transform.position = sourceEntity.transform.position;
			}
		}

		public override void OnCanceled()
		{
			base.OnCanceled();

			if (vfxStart)
			{
				vfxStart.Recycle();
			}

			if (vfxLoop)
			{
				vfxLoop.Recycle();
			}

			if (activeSfx.isValid())
			{
				activeSfx.stop(STOP_MODE.IMMEDIATE);
				activeSfx.clearHandle();
			}

			playerController.EnableCursorTrail(false);
		}

		public override void OnCombatMoveEnd()
		{
			base.OnCombatMoveEnd();
			// The ended move's object is only gone at the frame's end: without input data, an update
			// left in this frame does not throw again and leave the player unable to turn.
			inputData = null;
		}

		private void EndRangedLoop()
		{
			// E.g. with powershotOn true this is "ranged_end_charged".
			string animName = !powershotOn ? "ranged_end" : "ranged_end_charged";

			// Once the end animation plays, later updates return here, so the multipliers below
			// are applied only once.
			if (state.CurrentAnimationName == animName)
			{
				return;
			}

			if (vfxLoop)
			{
				vfxLoop.Recycle();
				vfxLoop = null;
			}

			TryDestroyStartVFX();

			if (powershotOn)
			{
				Damager damager = GetComponent<Damager>();
				damager.DamageMods.DamageMultiplier *= PowerShotDamageMultiplier;
				damager.DamageMods.RangeMultiplier *= PowerShotRangeMultiplier;
				damager.DamageMods.AttackSpeedMultiplier = PowerShotAttackSpeedMultiplier;
				settings.Powershot = true;

				// Recalculates attack values so the changed damager mods take effect.
				CombatMove combatMove = GetComponent<CombatMove>();
				combatMove.RecalculateAttackValues();
			}

			playerController.EnableCursorTrail(false);

			// Auto-aims outside target mode. It finds a target within SearchTargetRange and skips
			// breakable obstacles whose vulnerability is not Any. It faces the thrower toward the
			// target and tells the target it was targeted.
			if (!state.IsInTargetMode)
			{
				Transform target = Globals.Instance.TargetSelection.GetTarget(sourceEntity, settings.SearchTargetRange, false);
				if (target != null)
				{
					ObstacleBreakable obstacleBreakable = target.GetComponent<ObstacleBreakable>();
					if (obstacleBreakable == null || obstacleBreakable.WeaponVulnerability == WeaponUsed.Any)
					{
						Vector3 inputDir = target.position - sourceEntity.transform.position;
						movementData.InputDirection = inputDir;

						movementData.ComputeFacing(true);

						Entity targetEntity = target.GetComponent<Entity>();
						if (targetEntity)
						{
							targetEntity.PostSelfEvent(YagaEvents.Targeted);
						}
					}
				}
			}

			movementData.LookAtEnabled = false;

			ChangeEntityAnimation(animName, false);

			if (activeSfx.isValid())
			{
				activeSfx.stop(STOP_MODE.IMMEDIATE);
				activeSfx.clearHandle();
			}
		}

		public override void OnDamagerPreConfig(GameObject damager)
		{
			base.OnDamagerPreConfig(damager);

			// With no equipped hammer, the damager gets no hammer component or graphics.
			Weapon hammer = GetEquippedHammer();
			if (hammer != null)
			{
				// Every hammer id maps to DMG_FlyingHammer.
				Type type = GetDamagerType(hammer.Data.WeaponId);

				damager.AddComponent(type);

				MovementData movementData = damager.GetComponent<MovementData>();
				// Expects a child named "body" holding an AnimationPlayback; the damager's own
				// MovementData drives its animation.
				Transform body = damager.transform.Find("body");
				AnimationPlayback playBack = body.GetComponent<AnimationPlayback>();
				playBack.SetMoveData(movementData);

				SetHammerGraphics(body, hammer);
			}
		}

		public override void OnDamagerPostConfig(DamagerAttackScript damager)
		{
			base.OnDamagerPostConfig(damager);

			sourceEntity.PostSelfEvent(YagaEvents.HammerReleased);
		}

		private Weapon GetEquippedHammer()
		{
			Inventory inventory = YagaGame.CurrentGame.Player.Inventory;
			return inventory.EquippedHammer;
		}

		private Type GetDamagerType(string hammerId)
		{
			return typeof(DMG_FlyingHammer);
		}

		private CursorTrailType GetCursorType()
		{
			// Only the fire hammer gets the Circle trail; every other or missing hammer gets
			// Straight.
			Weapon weapon = GetEquippedHammer();

			if (weapon == null)
			{
				return CursorTrailType.Straight;
			}

			string weaponId = weapon.Data.WeaponId;
			switch (weaponId)
			{
				case "weapon_primary_hammer": return CursorTrailType.Straight;
				case "weapon_primary_hammer_fire": return CursorTrailType.Circle;
				case "weapon_primary_hammer_ice": return CursorTrailType.Straight;
				case "weapon_primary_hammer_lightning": return CursorTrailType.Straight;
				case "weapon_primary_hammer_teleport": return CursorTrailType.Straight;
				case "weapon_primary_hammer_bouncer": return CursorTrailType.Straight;
				case "weapon_primary_hammer_heavy": return CursorTrailType.Straight;
			}

			return CursorTrailType.Straight;
		}

		private void SetHammerGraphics(Transform body, Weapon hammer)
		{
			HammerProjectileVisualData visualData = body.parent.GetComponent<HammerProjectileVisualData>();
			visualData.HammerSprite.sprite = hammer.SpineSprite;

			// Uses powershotOn as it stands when the damager is configured; the sprite is applied
			// only if the lookup returns one.
			Sprite spiralSprite = GetSpiralSprite(hammer, powershotOn);
			if (spiralSprite)
			{
				visualData.HammerSpiral.sprite = spiralSprite;
			}
		}

		private void SetAttachmentOnSlot(SkeletonAnimation skeleton, string slot, Sprite sprite)
		{
		}

		private Sprite GetSpiralSprite(Weapon hammer, bool powershotOn)
		{
			string suffix = string.Empty;
			if (powershotOn)
			{
				suffix = "spiral_hammer_charged";
			}
			else
			{
				suffix = "spiral_hammer";
			}

			Sprite sprite = Globals.Instance.ContentLibrary.WeaponSprites.GetById(suffix);

			return sprite;
		}
	}
}
