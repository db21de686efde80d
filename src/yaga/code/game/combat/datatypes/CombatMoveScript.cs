/*
 * Serves as the base behaviour for a combat move's scripted logic. Setup stores the source entity,
 * move state, settings, movement and instance data, target mask and attack speed. It must run
 * before ChangeEntityAnimation or the update handler, which read those fields. Subclasses override
 * the empty hooks for start, cancel, source-entity events, animation events and damager
 * configuration, and OnCombatMoveEnd resets the script. Each update also polls persistent weapon
 * cooldown-complete events and uses them to force-cancel Ivan's active move.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.damagers;
using yaga.code.game.components;
using yaga.code.game.components.attackdata;
using yaga.code.game.enums;
using yaga.code.game.utils;


namespace yaga.code.game.combat.datatypes {
	public class CombatMoveScript : YagaBehaviour {
		/// <summary>
		/// Event-id names that move scripts write as Events.X; each is the YagaEvents id of the same
		/// meaning.
		/// </summary>
		public static class Events {
			public const uint EntityKill = YagaEvents.EntityKilled;
			public const uint PlayIvanDrinkSFX = YagaEvents.DrinkUsed;
			public const uint CoinsChanged = YagaEvents.CoinsChanged;
			public const uint BodyPartsChanged = YagaEvents.BodyPartsChanged;
			public const uint ECOL_MOVEMENT_CHANGED = YagaEvents.PositionChanged;
			public const uint ECOL_COLLIDERS_CHANGED = YagaEvents.CollidersChanged;
			public const uint Invisibility = YagaEvents.InvisibilityEnabled;
			public const uint ECOL_ANIMATION_CHANGING = YagaEvents.AnimationChanging;
			public const uint HealthRegeneration = YagaEvents.EntityHealthRegeneration;
		}

		protected Entity     sourceEntity;
		protected CombatMoveState      state;
		protected CombatMoveData       settings;
		protected MovementData movementData;
		protected CombatMoveInstanceData       instanceData;
		protected LayerMask             targetMask;
		protected float                 attackSpeed;
		
		/// <summary>
		/// GetReferences replaces this with a name carrying the GameObject instance id, so each
		/// move script polls persistent events under its own key.
		/// </summary>
		private string UniqueID = "CombatMoveScript";

		public override void GetReferences() {
			base.GetReferences();
			UniqueID = $"CombatMoveScript_{gameObject.GetInstanceID()}";
		}

		public virtual void Setup(Entity sourceEntity, CombatMoveState state, CombatMoveData settings, MovementData movementData, CombatMoveInstanceData instanceData, LayerMask targetMask, float attackSpeed) {
			this.sourceEntity = sourceEntity;
			this.state        = state;
			this.settings     = settings;
			this.movementData = movementData;
			this.instanceData = instanceData;
			this.targetMask        = targetMask;
			this.attackSpeed  = attackSpeed;
		}
		public virtual void OnCanceled(){}
		public virtual void OnCombatMoveStart() { }
		/// <summary>
		/// Overrides that skip the base call also skip Reset.
		/// </summary>
		public virtual void OnCombatMoveEnd() { Reset(); }
		public virtual void OnSourceEntityEvent(uint eventId, YagaEventArgs eventArgs){}
		public virtual void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam) {}
		public virtual void OnDamagerPreConfig(GameObject damager){}
		public virtual void OnDamagerPostConfig(DamagerAttackScript damager){}
		public void ChangeEntityAnimation(string animationName, bool loop = false) {
			state.CurrentAnimationName = animationName;
			// The animation plays at the move's time scale multiplied by attack speed; for
			// example, an animationTimeScale of 1 with an attackSpeed of 1.5 gives a TimeScale of
			// 1.5.
			sourceEntity.PostSelfEvent((uint)CoreEvents.ChangeAnimation, new AnimationChangingEventArgs {
				AnimationName = animationName,
				Loop          = loop,
				TimeScale     = settings.animationTimeScale * attackSpeed
			});
		}

		public override void OnUpdate() {
			base.OnUpdate();
			Globals.Instance.Events.ProcessPersistentEvents((uint)WeaponEvents.EventCoolDownComplete, UniqueID, OnWeaponDestroyed);
		}

		private void OnWeaponDestroyed(YagaEventArgs args) {
			var ivansMoves = sourceEntity.GetComponent<IvanCombatMoves>();
			// Entities without IvanCombatMoves are left alone, and the cancel is made with false.
			if (ivansMoves)
				ivansMoves.ForceCancelActiveMove(false);
		}
	}
}
