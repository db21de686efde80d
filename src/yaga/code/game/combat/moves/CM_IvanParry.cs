/*
 * Runs a held shield and parry move. At start it reads the entity's components; with no equipped
 * tool it cancels at once. Otherwise it looks up the tool's ore enhancement, turns off stamina
 * regeneration and adds a StaminaRecoveryRate mod keyed by the entity id. Animation events toggle
 * the "shield" and "deflect" tags. Each update drains stamina, ends the loop when the tool is gone
 * or stamina runs out, switches movement animations for bronze ore, and turns input into a shield
 * dash or an end according to DashInputType. Ending and cancelling both restore regeneration,
 * remove the mod and clear the tags.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
	internal class CM_IvanParry : CombatMoveScript
	{
		/// <summary>
		/// Stamina drained per unit of elapsed game time before the ore multiplier; e.g. 5 with a
		/// StaminaCostMultiplier of 1.2 over 0.1 elapsed removes 0.6 stamina.
		/// </summary>
		public float DrainRate = 5;

		[FMODUnity.EventRef]
		public string ShieldLowerSfx = "";

		[Header("Animations")]
		public string StartAnim;
		public string LoopAnim;
		public string EndAnim;
		public string ShiedParryStart = "shield_parry_start";
		public string ShiedParryEnd = "shield_parry_end";

		[Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
		[Header("Shield Dash")]
		public string TargetCombatMove;
		public DashInputType DashInputType;
		public LayerMask ShieldDashLayerMask;

		[Header("Shield Movement")]
		public AnimationCurve NewAnimationCurve;
		public float NewSpeedScale = 1;

		private InputData inputData;
		private uint buttonId;
		private CharacterState charState;
		private CharacterStats stats;
		private CombatMoves cm;
		/// <summary>
		/// Set once a dash is requested; it blocks EndLoop and further dash requests for the rest
		/// of the move.
		/// </summary>
		private bool isDuringDash;
		private EnhancementDefinition oreEnhancement;
		private PlayerStaminaController staminaController;
		/// <summary>
		/// Records which bronze-ore animation is playing, so the animation changes only when
		/// movement starts or stops, not every frame.
		/// </summary>
		private bool isMovingWithShield;
		private MovementData ivanMD;
		private IvanCombatMoves ivanCombatMoves;

		public override void OnCombatMoveStart()
		{
			base.OnCombatMoveStart();

			inputData = sourceEntity.GetComponent<InputData>();
			buttonId = inputData.LastButtonPressedId;
			isDuringDash = false;

			charState = sourceEntity.GetComponent<CharacterState>();
			cm = sourceEntity.GetComponent<CombatMoves>();
			stats = sourceEntity.GetComponent<CharacterStats>();
			ivanMD = sourceEntity.GetComponent<MovementData>();
			ivanCombatMoves = sourceEntity.GetComponent<IvanCombatMoves>();

			var weapon = YagaGame.CurrentGame.Player.Inventory.EquippedTool;
			if (weapon == null)
			{
				ivanCombatMoves.ForceCancelActiveMove(true);

				// Returning here skips the enhancement lookup, the regeneration change and the
				// stat mod.
				return;
			}

			oreEnhancement = Globals.Content.Enhancements.GetById(weapon.Data.GetOreEnhancementId());
			staminaController = sourceEntity.GetComponent<PlayerStaminaController>();
			if (staminaController)
			{
				staminaController.DisableStaminaRegeneration();
			}

			// The key is the entity id string, and OnCanceled and OnCombatMoveEnd remove the mod
			// by that same key.
			stats.AddStatMod(EntityId.ToString(), Stat.StaminaRecoveryRate, 0, 0);
		}

		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

			if (animationName == StartAnim && eventName == "Complete")
			{
				StartLoop();
			}

			if (eventName == "Parry")
			{
				// An int parameter of 1 turns the shield on; any other value turns it off.
				EnableShield(intParam == 1);

				// The deflect tag follows the same event, but only while the character has the
				// Deflecting state.
				if (charState.HasActiveState(LifecycleState.Deflecting))
				{
					EnableDeflect(intParam == 1);
				}
			}
		}

		private void StartLoop()
		{
			ChangeEntityAnimation(LoopAnim, true);
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			sourceEntity.PostSelfEvent(YagaEvents.PlayCurrentAnimation);

			DrainStamina();
			HandleEndCMConditions();
			HandleBronzeOreCartwheel();
			HandleShieldDashRequests();

			// With parry-triggered dashing, while the character is shield dashing and the active
			// move is TargetCombatMove, pending ParryEffect events are handed to HandleParryEvent,
			// which requests the dash.
			if (DashInputType == DashInputType.DashInputTypeOnParry && charState.HasActiveState(LifecycleState.ShieldDashing) && cm && cm.ActiveCombatMove != null && cm.ActiveCombatMove.Settings.Name == TargetCombatMove)
			{
				Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.ParryEffect, "CM_IvanParry", HandleParryEvent);
			}
		}
		private void EndLoop()
		{
			// EndLoop is called every frame after release, so it returns if the end animation is
			// already playing, a dash is pending or "shield_dash" plays, instead of restarting the
			// end animation.
			if (state.CurrentAnimationName == EndAnim ||
				isDuringDash ||
				state.CurrentAnimationName == "shield_dash")
			{
				return;
			}
			
			ChangeEntityAnimation(EndAnim, false);
		}

		private void EnableShield(bool enabled)
		{
			string tag = "shield";
			if (enabled)
			{
				sourceEntity.AddTag(tag);
			}
			else
			{
				sourceEntity.RemoveTag(tag);
			}
		}

		private void EnableDeflect(bool enabled)
		{
			string tag = "deflect";
			if (enabled)
			{
				sourceEntity.AddTag(tag);
			}
			else
			{
				sourceEntity.RemoveTag(tag);
			}
		}

		public override void OnCanceled()
		{
			base.OnCanceled();

			if (staminaController)
			{
				staminaController.EnableStaminaRegeneration();
			}

			stats.RemoveStatMod(EntityId.ToString());

			EnableShield(false);
			EnableDeflect(false);
		}

		public override void OnCombatMoveEnd()
		{
			YagaAudioHelper.TryPlaySoundWithID(
				ShieldLowerSfx,
				 sourceEntity.gameObject,
				 playOnMultipleListeners: true );

			base.OnCombatMoveEnd();

			if (staminaController)
			{
				staminaController.EnableStaminaRegeneration();
			}

			stats.RemoveStatMod(EntityId.ToString());

			EnableShield(false);
			EnableDeflect(false);
		}

		private void ShieldDashRequested()
		{
			isDuringDash = true;

			// Switches to the shield dash under the secondary action and forces this move to
			// cancel, which runs OnCanceled cleanup.
			var args = new IvanCombatMoveChangingEventArgs
			{
				CombatMoveAction = "SecondaryAttack",
				CombatMoveName = "Ivan Shield Dash",
				ForceCancelCurrentMove = true
			};

			sourceEntity.PostSelfEvent(YagaEvents.IvanCombatMoveChanging, args);
		}

		private void HandleEndCMConditions()
		{
			var weapon = YagaGame.CurrentGame.Player.Inventory.EquippedTool;
			// Stamina at or below zero ends the loop; the drain in the same update can push it
			// there.
			if (weapon == null || stats.CurrentStamina <= 0)
			{
				EndLoop();
				return;
			}
		}

		private void DrainStamina()
		{
			float drain = DrainRate * oreEnhancement.DamageMods.StaminaCostMultiplier;
			stats.RecoverStamina(-drain * YagaTime.GetElapsedGameTime(sourceEntity));
		}

		private void HandleBronzeOreCartwheel()
		{
			var weapon = YagaGame.CurrentGame.Player.Inventory.EquippedTool;

			if (weapon == null) return;
			if (weapon.Data.OreId != "ore_bronze") return;
			// Leaves the parry start and end animations alone so they are not replaced by the move
			// or loop animations.
			if (ivanCombatMoves.ActiveCombatMove.State.CurrentAnimationName == "shield_parry_end" || ivanCombatMoves.ActiveCombatMove.State.CurrentAnimationName == "shield_parry_start") return;

			// Writes this move's curve and input scale into the active move's speed settings on
			// every update.
			ivanCombatMoves.ActiveCombatMove.Settings.Speed.Curve = NewAnimationCurve;
			ivanCombatMoves.ActiveCombatMove.Settings.Speed.InputScale = NewSpeedScale;

			if (ivanMD.DesiredSpeed != Vector2.zero && !isMovingWithShield)
			{
				isMovingWithShield = true;
				ChangeEntityAnimation("shield_parry_move", true);
			}
			else if (ivanMD.DesiredSpeed == Vector2.zero && isMovingWithShield)
			{
				isMovingWithShield = false;
				ChangeEntityAnimation("shield_parry_loop", true);
			}
		}

		private void HandleShieldDashRequests()
		{
			bool isPressed = inputData.SecondaryIsPressed;

			switch (DashInputType)
			{
				case DashInputType.DashInputTypeOnRelease:
					// Release, or a press of another button: dash if shield dashing is active and
					// the parry start animation is still playing; otherwise end the loop.
					if (!isPressed || (isPressed && buttonId != inputData.LastButtonPressedId))
					{
						if (charState.HasActiveState(LifecycleState.ShieldDashing) && !isDuringDash && state.CurrentAnimationName == ShiedParryStart)
						{
							ShieldDashRequested();
							return;
						}

						if (!isDuringDash)
						{
							EndLoop();
						}
					}
					break;
				case DashInputType.DashInputTypeOnDoubleTap:
					if ((!isPressed && !isDuringDash) || (isPressed && buttonId != inputData.LastButtonPressedId && !isDuringDash))
					{
						EndLoop();
					}

					// Pressing secondary again while the parry end animation plays, with shield
					// dashing active, requests the dash before the end finishes.
					if (inputData.SecondaryIsDown && charState.HasActiveState(LifecycleState.ShieldDashing) && !isDuringDash && state.CurrentAnimationName == ShiedParryEnd)
					{
						ShieldDashRequested();
					}
					break;
				case DashInputType.DashInputTypeOnParry:
					// Here input only ends the loop; the dash comes from the parry event handled
					// in OnUpdate.
					if ((!isPressed && !isDuringDash) || (isPressed && buttonId != inputData.LastButtonPressedId && !isDuringDash))
					{
						EndLoop();
					}

					break;
			}
		}

		private void HandleParryEvent(YagaEventArgs eventArgs)
		{
			ShieldDashRequested();
		}
	}
}
