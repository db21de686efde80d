/*
 * Applies a buff to each living entity that overlaps a circle around the object, and reapplies it
 * at a fixed interval while the entity stays inside. The object is recycled once its lifetime runs
 * out. Each OnUpdate checks overlaps first, then advances each known entity's timer, then the
 * cloud's own age. GetReferences must run first to create the buffers.
 */
namespace yaga.code.game.behaviours
{
	using yaga.code.engine;
    using yaga.code.game.buffs;
    using yaga.code.game.utils;
	using UnityEngine;
	using System.Collections.Generic;
	using System;

	internal class BuffCloud : YagaBehaviour
	{
		private Collider2D[] hits;
		private Dictionary<Entity, float> hitsTimed;
		private List<Entity> entitiesHit;

		[Header("0 for unlimited cloud fun")]
		public float Lifetime;
		public float SpawnInterval;
		public Vector3 ColliderOffset;
		public float Radius;
		public LayerMask CollisionLayer;
		public Buff Buff;
		public float BuffLifeTime;

		private float elapsedTime;

		public override void GetReferences()
		{
			base.GetReferences();
			// The overlap buffer holds 10 colliders, so at most 10 are examined per update.
			this.hits = new Collider2D[10];
			this.hitsTimed = new Dictionary<Entity, float>();
			this.entitiesHit = new List<Entity>();
		}

		public override void OnUpdate()
		{
			base.OnUpdate();
			this.CheckCollisions();
			foreach (Entity entity in this.entitiesHit)
			{
				// Timers use each entity's own elapsed game time and keep running for entities
				// that have left the circle.
				this.hitsTimed[entity] += YagaTime.GetElapsedGameTime(entity);
			}

			elapsedTime += YagaTime.GetElapsedGameTime(this.entity);

			if(this.Lifetime != 0f && elapsedTime >= this.Lifetime)
			{
				this.gameObject.Recycle();
			}
		}

		private void CheckCollisions()
		{
			YagaDebug.DrawCircle(this.transform.position + ColliderOffset, Radius, Color.green);
			int number = Physics2D.OverlapCircleNonAlloc(this.transform.position + ColliderOffset, Radius, this.hits, this.CollisionLayer);
			for (int i = 0; i < number; i++)
			{
				if (this.hits[i] == null)
				{
					continue;
				}

				Entity entity = this.hits[i].GetComponent<Entity>();
				if (entity == null || entity.IsDead)
				{
					continue;
				}

				if (this.entitiesHit.Contains(entity))
				{
					// With SpawnInterval 1, an entity that is first touched gets the buff at once,
					// then again when its timer reaches 1 while it still overlaps; after that the
					// timer restarts at 0.
					if(this.hitsTimed[entity] >= SpawnInterval)
					{
						ApplyEffectOnEntity(entity);
						this.hitsTimed[entity] = 0f;
					}
				}
				else
				{
					this.entitiesHit.Add(entity);
					this.hitsTimed.Add(entity, 0f);
					this.ApplyEffectOnEntity(entity);
				}
			}
		}

		protected virtual void ApplyEffectOnEntity(Entity entity)
		{
			BuffHolder buffHolder = entity.GetComponent<BuffHolder>();
			if(buffHolder == null)
			{
				return;
			}

			buffHolder.AddBuff(Buff, null, BuffLifeTime);
		}
	}
}
