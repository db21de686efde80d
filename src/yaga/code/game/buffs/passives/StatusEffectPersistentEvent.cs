/*
 * On apply, posts a persistent status-effect event naming the target, EffectName and the buff
 * duration, and spawns each VFX prefab with the target's transform. On removal, posts the matching
 * removal event.
 */
using UnityEngine;
using System.Collections.Generic;
using yaga.code.engine;
using yaga.code.game.scriptableobjects.stores.supplements;
using yaga.code.game.behaviours;

using yaga.code.game.utils;
using yaga.code.game.enums;
using static yaga.code.game.Strings;

namespace yaga.code.game.buffs.passives
{
	[AddComponentMenu ("Yaga/Buffs/Buff - Status Effect Persistent Event")]
	class StatusEffectPersistentEvent : BuffEffect
	{
		[YagaProperty (typeof(Strings.VFXNames), "Values")] public string EffectName;
		public List<GameObject> VFX;

		public override void OnApply (Entity buffTarget, float buffDuration)
		{
			base.OnApply (buffTarget, buffDuration);

			// SourceID is this component's instance ID, and the same value is sent on removal, so
			// the two events can be matched for one source.
			Globals.Instance.Events.PostPersistentEvent ((uint)EventIDs.ENEMY_STATUS_EFFECT, new StatusEffectEventArgs {
				Duration = buffDuration, 
				Entity = buffTarget, 
				EffectName = EffectName, 
				SourceID = GetInstanceID ()
			});

			// One instance of every listed prefab is spawned on each apply.
			foreach (var vfx in VFX) {
				vfx.Spawn (buffTarget.transform);
			}
		}

		public override void OnRemoved (Entity buffTarget)
		{
			base.OnRemoved (buffTarget);

			Globals.Instance.Events.PostPersistentEvent ((uint)EventIDs.REMOVE_ENEMY_STATUS_EFFECT, new RemoveStatusEffectEventArgs {
				Entity = buffTarget, 
				EffectName = EffectName, 
				SourceID = GetInstanceID ()
			});
		}
	}
}
