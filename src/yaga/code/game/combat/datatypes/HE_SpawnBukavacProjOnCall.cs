/*
 * A hammer extension that, when the flying hammer is called back, pays the bad-luck cost once and
 * then spawns NumberOfProjectiles ballistic projectiles at the hammer's position. Each projectile
 * gets a new DamagerData filled from this asset's collider, spread, scale, trajectory and lifetime
 * fields. It also gets attack values computed for the hammer's source entity and the asset's
 * TargetLayer, used both for its collisions and for configuring it.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat.damagers;
using yaga.code.game.utils;


namespace yaga.code.game.combat.datatypes
{
    [CreateAssetMenu(menuName = "Yaga/Crafting/HammerExtensions/SpawnBukavacOnCall")]
    public class HE_SpawnBukavacProjOnCall : HammerExtension
    {
        public LayerMask TargetLayer;
        /// <summary>
        /// Zero or a negative value spawns no projectiles, but the bad-luck cost is still paid.
        /// </summary>
        public int NumberOfProjectiles = 10;
        public float ProjectileColliderRadius = 0.4f;

        public float SpreadProjectileMinSpeed = 6;
        public float SpreadProjectileMaxSpeed = 8;
        public float SpreadProjectileMinScale = 0.8f;
        public float SpreadProjectileMaxScale = 1.2f;
        public float SpreadProjectileTrajectoryMin = 1f;
        public float SpreadProjectileTrajectoryMax = 2;
        public float SpreadProjectileRandomOffset = 3;
        public float BallisticProjectileLifetime = 5; //somewhat duplicate feature with AddOnDurable buff

        public override void OnHammerCall(DMG_FlyingHammer hammer)
        {
            // Charged once per call, not once per projectile.
            PayBadLuckCost(hammer);
            for (int i = 0; i < NumberOfProjectiles; i++)
            {
                SpawnDamager(hammer);
            }
        }

        private void SpawnDamager(DMG_FlyingHammer hammer)
        {

            // The prefab is looked up by id again for every projectile.
            DamagerID bukavacProj = Globals.Content.Damagers.GetById("Bukavac Projectile");
            DamagerID instance = bukavacProj.Spawn(hammer.transform.position);
            // The position is assigned again after spawning, so the projectile starts exactly at
            // the hammer.
            instance.transform.position = hammer.transform.position;

            DMG_BallisticProjectile projectile = instance.GetComponent<DMG_BallisticProjectile>();
            projectile.CollisionLayers = TargetLayer;

            // A Damager is built here only to carry the projectile data into ComputeAttackValues
            // and SetProperties. Its on-hit buff list starts empty.
            Damager damager = new Damager();
            damager.DamagerData = new DamagerData();
            damager.DamagerData.OnHitBuffs = new System.Collections.Generic.List<yaga.code.game.buffs.Buff>();

            damager.DamagerData.ProjectileColliderRadius = ProjectileColliderRadius;
            damager.DamagerData.SpreadProjectileMinSpeed = SpreadProjectileMinSpeed;
            damager.DamagerData.SpreadProjectileMaxSpeed = SpreadProjectileMaxSpeed;
            damager.DamagerData.SpreadProjectileMinScale = SpreadProjectileMinScale;
            damager.DamagerData.SpreadProjectileMaxScale = SpreadProjectileMaxScale;
            damager.DamagerData.SpreadProjectileTrajectoryMin = SpreadProjectileTrajectoryMin;
            damager.DamagerData.SpreadProjectileTrajectoryMax = SpreadProjectileTrajectoryMax;
            damager.DamagerData.SpreadProjectileRandomOffset = SpreadProjectileRandomOffset;
            damager.DamagerData.BallisticProjectileLifetime = BallisticProjectileLifetime;

            AttackValues lato = CombatRules.ComputeAttackValues(hammer.AttackData.SourceEntity, damager);
            // The projectile gets a default CombatMoveInstanceData and a factor of 1.
            projectile.SetProperties(damager.DamagerData, lato, default(CombatMoveInstanceData), 1f);
            projectile.Configure(hammer.AttackData.SourceEntity, new CombatMoveData(), Vector2.zero, TargetLayer);
        }
    }
}
