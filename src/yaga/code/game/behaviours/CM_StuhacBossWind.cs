/*
 * Runs the boss's radial wind. Once radial_wind_blow_start completes, every update checks the
 * first player against the boss. While that player is in the open and within EffectRadius, it
 * buffs them, blocks their stamina regeneration and moves them along the boss-to-player line. The
 * wind stops after WindDuration of game time, when the player comes within 0.5 units, or on
 * cancel. StopBlizzard then lifts the buff, restores regeneration and ends the effect animation.
 */
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.behaviours;
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.utils;
using UnityEngine;
using Spine;
using Spine.Unity;

namespace yaga.code.game.behaviours
{
    class CM_StuhacBossWind : CombatMoveScript
    {
        public Buff BuffToBeApplied;
        public GameObject WindVFX;
        public float EffectRadius = 3;
        public float WindForceScale = 1;
        public float WindDuration = 3;
        public AnimationCurve WindForceCurve;
        public LayerMask EnvironmentFilterMask;
        
        private bool isDuringWind = false;

        private float timelapse = 0;
        private Transform IvanTransform;
        private PlayerStaminaController staminaController;
        private Entity VFXEntity;
        private BuffHolder bh;

        private RaycastHit2D[] hits;

        void Start()
        {
            // RaycastNonAlloc fills at most this many hits, and only whether any hit occurred is
            // used.
            hits = new RaycastHit2D[10];

            // Spawned under the source entity and placed on it, then kept so that StopBlizzard can
            // end it.
            GameObject windVFXInstance = WindVFX.Spawn(sourceEntity.transform);
            VFXEntity = windVFXInstance.GetComponent<Entity>();
            windVFXInstance.transform.position = sourceEntity.transform.position;
        }

        public override void OnCanceled()
        {
            base.OnCanceled();
            StopBlizzard();
        }

        public override void OnUpdate()
        {
            if (isDuringWind)
            {
                ApplyBlizzardEffect();
                timelapse += YagaTime.GetElapsedGameTime(entity);

                float distanceToPlayerCenter = Vector2.Distance(IvanTransform.position, sourceEntity.transform.position);

                // At 60 updates per second of game time and WindDuration 3, the wind stops after
                // about 180 updates unless the player gets within 0.5 units first.
                if (timelapse >= WindDuration || distanceToPlayerCenter <= 0.5f) StopBlizzard();
            }
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
            if (animationName == "radial_wind_blow_start" && eventName == "Complete")
            {
                ChangeEntityAnimation("radial_wind_blow_loop", true);
                // OnUpdate and ApplyBlizzardEffect depend on these cached references, so they are
                // set before isDuringWind turns true.
                IvanTransform = Globals.Instance.CurentGameState.Players[0].transform;
                bh = IvanTransform.GetComponent<BuffHolder>();
                staminaController = IvanTransform.GetComponent<PlayerStaminaController>();

                isDuringWind = true;
            }
        }


        void ApplyBlizzardEffect()
        {
            float distanceToPlayerCenter = Vector2.Distance(IvanTransform.position, sourceEntity.transform.position);
            // Casts from the boss toward the player, only as far as the player. Any environment
            // hit counts as cover, which lifts the buff and restores regeneration.
            int hitCount = Physics2D.RaycastNonAlloc(sourceEntity.transform.position, (IvanTransform.transform.position - sourceEntity.transform.position).normalized, hits,
                distanceToPlayerCenter, EnvironmentFilterMask);

            if (hitCount != 0 )
            {
                if (bh) bh.RemoveBuff(BuffToBeApplied.Id);
                if (staminaController) staminaController.EnableStaminaRegeneration();
                return;
            }

            if (distanceToPlayerCenter < EffectRadius)
            {
                if (bh) bh.AddBuff(BuffToBeApplied);
                if (staminaController) staminaController.DisableStaminaRegeneration();

                // The curve input runs from 1 at the boss to 0 at the edge. With EffectRadius 3
                // and the player 1.5 away, the curve is read at 0.5.
                float distributionFactor = WindForceCurve.Evaluate((EffectRadius - distanceToPlayerCenter) / EffectRadius);

                float windForceMagnitude = distributionFactor * WindForceScale;

                Vector2 windForceDir = ((IvanTransform.transform.position - sourceEntity.transform.position).normalized * windForceMagnitude);
                // Moves the player by force times elapsed game time, outward from the boss for
                // positive curve values. A force of 0.5 over 0.02 seconds moves them 0.01 units.
                IvanTransform.transform.position += (Vector3)(windForceDir * YagaTime.GetElapsedGameTime(entity));
            }
            else
            {
                if (bh) bh.RemoveBuff(BuffToBeApplied.Id);
                if (staminaController) staminaController.EnableStaminaRegeneration();
            }
        }

        void StopBlizzard()
        {
            isDuringWind = false;

            if (!sourceEntity.IsDead)
            {
                ChangeEntityAnimation("radial_wind_blow_end");
            }

            if (bh) bh.RemoveBuff(BuffToBeApplied.Id);
            if (staminaController) staminaController.EnableStaminaRegeneration();

            if (VFXEntity)
            {
                // Tells the wind effect to play its non-looping end animation; the effect object
                // is not destroyed here.
                VFXEntity.PostSelfEvent(
                    Events.ECOL_ANIMATION_CHANGING,
                    new AnimationChangingEventArgs { AnimationName = "end", Loop = false, TimeScale = 1f});
            }
        }
    }
}
