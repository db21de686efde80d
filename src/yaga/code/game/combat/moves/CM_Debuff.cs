/*
 * Casts an area debuff around the move's source entity. At move start an optional area VFX is
 * spawned with the source's transform and tilted 45 degrees on X; on the next Unity Update it is
 * scaled once so its mesh spans the effect diameter. When the "chant" animation reaches its "Peak"
 * event, each collider on CollisionLayer within EffectRadius that has a BuffHolder gets
 * DebuffToBeApplied and a hit VFX at its position. The area VFX is then destroyed.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.audio;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
	public class CM_Debuff : CombatMoveScript
	{
		public Buff DebuffToBeApplied;
		public GameObject VFXEffectArea;
		public float EffectRadius;
		public LayerMask CollisionLayer;
		public GameObject VFX;	

		private GameObject RadiusVFXInstance;
		/// <summary>
		/// Once true, AdjustAreaVFXSize leaves the area VFX alone; this script never sets it back
		/// to false.
		/// </summary>
		private bool radiusVFXSet;
		
		public override void OnCombatMoveStart()
		{
			base.OnCombatMoveStart();
			if(VFXEffectArea)
			{
				RadiusVFXInstance = VFXEffectArea.Spawn(sourceEntity.transform);
				RadiusVFXInstance.transform.eulerAngles = new Vector3(45f, 0f,0f);
				
			}
			
		}

		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

			if (animationName == "chant" && eventName == "Peak")
			{
				//The collider2ds for the enemies we can debuff

				var enemyColliders = Physics2D.OverlapCircleAll(sourceEntity.transform.position, EffectRadius, CollisionLayer);

				if (enemyColliders.Length > 0)
				{
					foreach (var c in enemyColliders)
					{
						var buffHolder = c.GetComponent<BuffHolder>();
						if (buffHolder)
						{
							buffHolder.AddBuff(DebuffToBeApplied);
							
							// The hit VFX is spawned only for colliders that actually received the
							// debuff, not for every overlap.
							VFX.Spawn(c.transform.position);
						}
					}
				}

				Destroy(RadiusVFXInstance);
			}

			
		}

		public void Update()
		{
			AdjustAreaVFXSize();
		}

		/// <summary>
		/// Sets the area mesh's scale so its rendered width equals the effect diameter and keeps
		/// the x:y scale ratio. Example: EffectRadius 3 and bounds width 2 give meshWidth 3; with
		/// localScale (1, 0.5) the ratio is 2, so the new scale is (3, 1.5).
		/// </summary>
		private void AdjustAreaVFXSize()
		{
			if(RadiusVFXInstance && !radiusVFXSet)
			{
				radiusVFXSet = true;
				MeshRenderer meshRenderer = RadiusVFXInstance.GetComponent<MeshRenderer>();

				// Find out what the size of the mesh is
				float meshWidth = (EffectRadius * 2f) / meshRenderer.bounds.size.x;
				// Work out how the scale has been affected by taking off the localScale
				float localScaleAdjust = meshWidth / (meshRenderer.transform.localScale.x / meshRenderer.transform.localScale.y);
				// Change the scale back
				meshRenderer.transform.localScale = new Vector2(meshWidth, localScaleAdjust);
			}
		}
	}
}
