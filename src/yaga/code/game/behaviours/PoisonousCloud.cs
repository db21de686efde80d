/*
 * Poison area built on BuffCloud. For each entity it affects, it adds the cloud's buff with its
 * DamageOverTime values overridden by this cloud's Damage and DamageInterval, and posts a poisoned
 * status event. On its first update it scales its mesh to cover Radius.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.buffs.passives;
using yaga.code.game.buffs;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    class PoisonousCloud : BuffCloud
    {
        [Header("Following values are forwarded to DamageOverTime buff")]
        public float Damage = 2.0f;
        public float DamageInterval = 0.5f;

        private GameObject RadiusVFXInstance;
        private bool radiusVFXSet;
        /// <summary>
        /// Entities without a BuffHolder are skipped and get no status event.
        /// </summary>
        protected override void ApplyEffectOnEntity(Entity entity)
        {
            BuffHolder entityBuffHolder = entity.GetComponent<BuffHolder>();
            if (entityBuffHolder == null)
            {
                return;
            }

            entityBuffHolder.AddAndCustomizeBuff(Buff,
                (Buff buff) =>
                {
                    var damageOverTime = buff.GetComponent<DamageOverTime>();
                    damageOverTime.DamageInterval = DamageInterval;
                    damageOverTime.Damage = Damage;
                }, BuffLifeTime);
            Globals.Instance.Events.PostPersistentEvent((uint) YagaEventId.OnPoisioneEffectApply,
                new StatusEffectEventArgs() { Duration = BuffLifeTime, EffectName = "poisoned", Entity = entity });
            
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            AdjustAreaVFXSize();
        }

        /// <summary>
        /// Runs once. With Radius 3 and a mesh 2 units wide, scalex = 6 / 2 = 3; a localScale of
        /// (1, 0.5) then gives scaley = 3 / 2 = 1.5, keeping the x:y proportion.
        /// </summary>
        private void AdjustAreaVFXSize()
        {
            if (radiusVFXSet == false)
            {
                radiusVFXSet = true;
                
                MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
                float scalex = Radius * 2 / meshRenderer.bounds.size.x;
                float scaley = scalex / (meshRenderer.transform.localScale.x / meshRenderer.transform.localScale.y);
                meshRenderer.transform.localScale = new Vector2(scalex, scaley);
            }
        }
    }
}
