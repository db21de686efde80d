/*
 * A combat move that, after its start animation completes, pulls the first player toward the
 * source entity for BreathInDuration seconds. Start allocates a raycast buffer and spawns a VFX
 * object under the source. The start-complete event caches the player transform and arms the
 * timer. Each update, ApplyTornadoEffect moves the player by a curve-shaped speed unless the
 * player is dodging, out of range, or hidden behind environment colliders. StopTornado ends the
 * loop on timeout, on reaching 0.5 units, or on cancel, playing the end animation and telling the
 * VFX to finish.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components.characterstate;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    class CM_MorozkoBreatheIn : yaga.code.game.combat.datatypes.CombatMoveScript
    {
        public float AttractionRadius = 3.0f;
        public float BreathInDuration = 3.0f;
        public GameObject BreatheInVFX;
        public AnimationCurve BreathInAttraction;
        public float BreathInAttractionScale;
        public LayerMask EnvironmentFilterMask;

        private bool isDuringAttracting;
        private float timelapse;
        private CharacterState charState;
        private RaycastHit2D[] hits;
        private Transform IvanTransform;
        private Entity VFXEntity;

        void Start()
        {
            // The results array is reused by RaycastNonAlloc, and only the returned hit count is
            // checked.
            this.hits = new RaycastHit2D[10];
            GameObject vfxGO = this.BreatheInVFX.Spawn(this.sourceEntity.transform);
            VFXEntity = vfxGO.GetComponent<Entity>();
            vfxGO.transform.position = this.sourceEntity.transform.position;
        }

        public override void OnUpdate()
        {
            if (this.isDuringAttracting)
            {
                ApplyTornadoEffect();

                // timelapse is reset when the pull starts, so each cast of a reused instance gets
                // the full duration.
                this.timelapse += YagaTime.GetElapsedGameTime(this.entity);
                if (this.timelapse >= BreathInDuration)
                {
                    StopTornado();
                }
            }
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            if (animationName == "breathe_in_start" && eventName == "Complete")
            {
                ChangeEntityAnimation("breathe_in_loop", true);

                IvanTransform = Globals.Instance.CurentGameState.Players[0].transform;
                this.timelapse = 0f;
                this.isDuringAttracting = true;
            }
        }

        void ApplyTornadoEffect()
        {
            var dist = Vector2.Distance(IvanTransform.position, this.sourceEntity.transform.position);

            // The pull only acts between 0.5 units and AttractionRadius. At 0.5 or closer the
            // effect stops, and beyond the radius nothing happens while the timer keeps running.
            if (dist < AttractionRadius && dist > 0.5f)
            {
                if (charState == null)
                {
                    // CharacterState is looked up lazily on the first in-range frame and cached
                    // for the rest of the instance's life.
                    charState = IvanTransform.GetComponent<CharacterState>();
                }

                // A dodging player skips this frame's pull, but the duration timer still advances
                // in OnUpdate.
                if (charState == null || charState.HasActiveState(LifecycleState.Dodging))
                {
                    return;
                }

                // The ray runs from the source toward the player for the full AttractionRadius
                // rather than the actual distance, so any environment hit along that length blocks
                // the pull.
                int buildingHitsCount = Physics2D.RaycastNonAlloc(this.sourceEntity.transform.position,
                    (IvanTransform.transform.position - this.sourceEntity.transform.position).normalized,
                    this.hits, this.AttractionRadius, this.EnvironmentFilterMask);

                if (buildingHitsCount != 0)
                {
                    return;
                }

                // The curve input is the normalized closeness in the range 0 to 1. For example,
                // with a radius of 3 and a distance of 1.5, it evaluates the curve at 0.5 and
                // multiplies the result by BreathInAttractionScale.
                var force = this.BreathInAttraction.Evaluate((this.AttractionRadius - dist)/this.AttractionRadius) *
                            BreathInAttractionScale;

                var directionTodrag = (this.sourceEntity.transform.position -
                                       IvanTransform.transform.position).normalized;
                var dragVelocity = directionTodrag * force;
                // The transform is moved directly by force times elapsed game time along the unit
                // direction toward the source.
                IvanTransform.transform.position +=
                    (Vector3) (dragVelocity * YagaTime.GetElapsedGameTime(this.entity));
            }
            else if (dist <= 0.5f)
            {
                StopTornado();
            }

        }

        void StopTornado()
        {
            isDuringAttracting = false;

            if (!sourceEntity.IsDead)
            {
                ChangeEntityAnimation("breathe_in_end", false);
            }

            if (VFXEntity)
            {
                VFXEntity.PostSelfEvent(YagaEvents.AnimationChanging, new
                    AnimationChangingEventArgs {AnimationName = "end", Loop = false, TimeScale = 1.0f});
            }
        }

        public override void OnCanceled()
        {
            base.OnCanceled();
            this.StopTornado();
        }

    }
}
