/*
 * Heals the source entity through a buff. At move start it caches the source's BuffHolder and
 * spawns an optional area VFX with the source's transform. When the animation named AnimationName
 * emits AnimationEvent, HealBuff is added to that holder. On the first Unity Update after the VFX
 * exists, its mesh is scaled so its width is twice the EffectRadius of the HealEnemies component
 * on HealBuff.
 */
using static yaga.code.game.Strings;
using UnityEngine;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
	public class CM_Heal : CombatMoveScript
	{
		public GameObject VFXEffectArea;
		public Buff HealBuff;
		public string AnimationName;	
		[YagaProperty(AnimationEvents.Path)]
		public string AnimationEvent;

		private BuffHolder buffHolder;
		private GameObject RadiusVFXInstance;
		private bool radiusVFXSet;
		
		public override void OnCombatMoveStart()
		{
			base.OnCombatMoveStart();

			buffHolder = sourceEntity.GetComponent<BuffHolder>();
			if(VFXEffectArea)
			{
				RadiusVFXInstance = VFXEffectArea.Spawn(sourceEntity.transform);
				// Reset on every start, so each newly spawned VFX instance is sized exactly once.
				radiusVFXSet = false;
			}
			
		}
		
		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

			if (animationName == AnimationName && eventName == AnimationEvent)
			{
				// apply buff on animation event
				buffHolder.AddBuff(HealBuff);
			}
		}

		public void Update()
		{
			AdjustAreaVFXSize();
		}

		private void AdjustAreaVFXSize()
		{
			if(RadiusVFXInstance && !radiusVFXSet)
			{
				radiusVFXSet = true;
				MeshRenderer meshRenderer = RadiusVFXInstance.GetComponent<MeshRenderer>();
				// The radius is read from the buff's HealEnemies component rather than from this
				// move, so HealBuff must carry HealEnemies whenever VFXEffectArea is set;
				// healingState is used without a check.
				HealEnemies healingState = HealBuff.GetComponent<HealEnemies>();

				// Find out what the size of the mesh is
				float meshWidth = (healingState.EffectRadius * 2f) / meshRenderer.bounds.size.x;
				// Work out how the scale has been affected by taking off the localScale
				float localScaleAdjust = meshWidth / (meshRenderer.transform.localScale.x / meshRenderer.transform.localScale.y);
				// Change the scale back
				meshRenderer.transform.localScale = new Vector2(meshWidth, localScaleAdjust);
			}
		}
	}
}
