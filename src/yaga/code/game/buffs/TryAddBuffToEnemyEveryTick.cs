/*
 * Every TickRate seconds of the target's game time, gathers colliders on CollisionLayer within
 * EffectRadius of the target. Each one with a BuffHolder gets BuffToApply with probability
 * BuffProbability. With CheckTag set, only entities tagged TagToCheck are considered. The base
 * handler runs before this logic.
 */
using UnityEngine;
using System;
using yaga.code.game.utils;
using yaga.code.engine.systems;
using yaga.code.game.scriptableobjects;
using yaga.code.engine;

using yaga.code.game.enums;

namespace yaga.code.game.buffs
{
	class TryAddBuffToEnemyEveryTick : BuffEffect
	{
		[Range (0f, 1f)] public float BuffProbability = 1f;
		public LayerMask CollisionLayer;
		public float EffectRadius = 10;
		public float TickRate = 3;
		public Buff BuffToApply;
		public bool CheckTag;
		public string TagToCheck;

		float timelapse;

		override public void OnBuffEvent (BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
		{
			base.OnBuffEvent (eventId, buffTarget, other, hitResults);
			switch (eventId) {

			case BuffEvent.Ticked:
				timelapse += YagaTime.GetElapsedGameTime(buffTarget);
				if (timelapse >= TickRate) {
					// The timer is reset to zero, not reduced by TickRate, so overshoot past the
					// interval is discarded.
					timelapse = 0;

					Collider2D[] cols = Physics2D.OverlapCircleAll (buffTarget.transform.position, EffectRadius, CollisionLayer);
					if (cols.Length > 0) {
						foreach (var col in cols) {
							Entity entity = col.GetComponent<Entity>();

							if (CheckTag && !entity.HasTag (TagToCheck)) {
								continue;
							}
								
							BuffHolder bh = col.GetComponent<BuffHolder> ();
							// Each holder in range gets its own independent roll.
							if (bh && UnityEngine.Random.Range (0f, 1f) < BuffProbability) {
								bh.AddBuff (BuffToApply);
							}
						}
					}
				}
				break;
			}
		}
	}
}
