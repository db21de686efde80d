/*
 * Runs a well whose effect is fixed by a coin flip in GetReferences: a random value below .5 makes
 * it positive. Callers choose which branch to apply to an entity. Both branches scale by that
 * entity's MaxWillpower stat. The positive branch posts a health-regeneration self event, and the
 * negative branch deals pure damage through CombatRules. Each branch then spawns a VFX on the
 * entity, tinted red for the negative one. Test spawns a small fire effect under the well's parent
 * only when the roll was negative.
 */
using Spine.Unity;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.engine.utils;
using yaga.code.game.combat;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    internal class MagicWell : YagaBehaviour
    {
        public float HealthGain = .5f;
        public float HealthLost = .5f;
        public GameObject PositiveEffectVFX;
        public GameObject NegativeEffectVFX;
        public GameObject FireVFXPrefab;

        private bool hasPositiveEffect;
        public bool HasPositiveEffect => hasPositiveEffect;
        
        public override void GetReferences()
        {
            base.GetReferences();          
            // Range(0f, 1f) < .5f gives roughly even odds, and the result stays fixed until
            // GetReferences runs again.
            hasPositiveEffect = UnityEngine.Random.Range(0f, 1f) < .5f; 
        }

        public void Test()
        {
            // A well with a positive roll spawns nothing here.
            if (!hasPositiveEffect)
                BurnItem();
        }

        public void OnPositiveEffect(Entity ivan)
        {
            RecoverHealth(ivan, HealthGain);
            SpawnVFX(ivan, PositiveEffectVFX);
        }
        
        public void OnNegativeEffect(Entity ivan)
        {
            LoseHealth(ivan, HealthLost);
            SpawnVFX(ivan, NegativeEffectVFX, Color.red);
        }

        private void LoseHealth(Entity ivan, float modifier)
        {
            var cs = ivan.GetComponent<CharacterStats>();
            // The loss is a fraction of maximum willpower, not of current willpower: with
            // MaxWillpower 80 and HealthLost .5, this deals 40 pure damage.
            var loss = cs[Stat.MaxWillpower] * modifier;

            CombatRules.DealPureDamage(ivan, loss);
        }
        
        private void RecoverHealth(Entity ivan, float modifier)
        {
            var cs = ivan.GetComponent<CharacterStats>();
            var recovery = cs[Stat.MaxWillpower] * modifier;

            // With MaxWillpower 80 and HealthGain .5, this posts HealthRegenerated 40 with a
            // Duration of 1.
            ivan.PostSelfEvent(EventIds.Health.HEALTH_REGENERATION, 
                new HealthRegenerationEventArgs() { HealthRegenerated = recovery, Duration = 1f });
        }

        private void SpawnVFX(Entity ivan, GameObject vfxPrefab, Color? tint = null)
        {
            var vfx = vfxPrefab.SpawnAsVFX(ivan.transform);
            // The tint path expects the spawned VFX to carry a SkeletonAnimation, because its
            // skeleton is what gets recoloured.
            if (tint != null)
            {
                SkeletonAnimation sk = vfx.GetComponent<SkeletonAnimation>();
                sk.skeleton.SetColor((Color)tint);
            }
        }

        private void BurnItem()
        {
            GameObject vfx = FireVFXPrefab.Spawn();
            vfx.transform.localScale = new Vector3(.03f, .03f, 1f);
            vfx.transform.SetParent(transform.parent);
            // The offset is set after SetParent, so it is measured from the well's parent.
            vfx.transform.localPosition = new Vector3(0.05f, 0.2f, 0);
        }
    }
}
