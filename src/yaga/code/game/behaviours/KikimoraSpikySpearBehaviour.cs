/*
 * Spear variant that deals damage twice: a small damager at the fall's "Peak", then a wider one at
 * "RaiseSpikes", where it also spawns the landing effect. At "Complete" it becomes an obstacle and
 * switches to a non-looping "idle". It replaces the base event handling, since base.OnSelfEvent is
 * not called.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    internal class KikimoraSpikySpearBehaviour : KikimoraSpearBehaviour
    {

        /// <summary>
        /// Radii in world units for the two damagers: the fall hit and the wider spike burst.
        /// </summary>
        public float SpearFallDamagerRadius = 0.3f;
        public float SpearRaiseSpikeDamagerRadius = 1.5f;

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == EventId.Animation_Event)
            {
                AnimationEventArgs args = eventArgs as AnimationEventArgs;
                if (args.AnimationName == FallAnimation)
                {
                    if (args.AnimationEvent == "Peak")
                    {
                        SpawnDamager(SpearFallDamagerRadius);
                        hasLanded = true;
                        return;
                    }
                    else if (args.AnimationEvent == "RaiseSpikes")
                    {
                        SpawnDamager(SpearRaiseSpikeDamagerRadius);

                        if (OnLandVFX)
                        {
                            OnLandVFXInstance = OnLandVFX.Spawn();
                            OnLandVFXInstance.transform.position = this.futurePlayerPos;
                        }
                    }
                    else if (args.AnimationEvent == "Complete")
                    {
                        AddAsObstacle();

                        entity.PostSelfEvent(EventId.Animation_Change, new AnimationChangingEventArgs
                        {
                            AnimationName = "idle",
                            Loop = false
                        });
                        return;
                    }
                }
            }

            if (eventId == EventId.Entity_Hit)
            {
                // The obstacle is removed here only when a landing effect was spawned, and that
                // happens at "RaiseSpikes".
                if (OnLandVFXInstance != null)
                {
                    KikimoraPoisonManagerVFX manager = OnLandVFXInstance.GetComponent<KikimoraPoisonManagerVFX>();
                    if (manager)
                    {
                        manager.GoToDeathState();
                    }
                    RemoveAsObstacle();
                }
            }
        }

        protected void SpawnDamager(float damagerRadius)
        {
            DamagerID damager = Globals.Content.Damagers.GetById("Circular");

            DamagerID spawnedDamager = damager.Spawn(transform.position);
            DamagerAttackScript attackScript = spawnedDamager.GetComponent<DamagerAttackScript>();
            Damager enemyDamager = GetComponent<Damager>();

            //Alter enemy damager data pre-calculations ONLY!!!!
            enemyDamager.DamagerData.CircleRadius = damagerRadius;
            enemyDamager.DamagerData.CircleGrowStyle = CircularDamagerStyle.FixedRadius;

            // Attack values are computed after the radius change, and the changed data stays on
            // this entity's Damager, so each call overwrites the previous one: with the defaults,
            // 0.3 at Peak, then 1.5 at RaiseSpikes.
            AttackValues values = CombatRules.ComputeAttackValues(entity, enemyDamager, null);
            attackScript.SetProperties(enemyDamager.DamagerData, values, default, 1);
            attackScript.Configure(entity, new CombatMoveData(), Vector2.zero, TargetLayer, null);
        }

    }
}
