/*
 * A combat move that, once its start animation finishes, loops a breathing animation and keeps a
 * buff on the first player for as long as that player stays within EffectRadius of the source
 * entity. Start spawns a VFX object under the source. The start-complete animation event caches
 * the player's transform and BuffHolder and arms the timer. OnUpdate then adds or removes the buff
 * every frame, and it ends the effect after BreathOutDuration or when the player comes within 0.5
 * units. StopBlizzard serves timeout, proximity and cancellation alike.
 */
using UnityEngine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;
using yaga.code.game.buffs;
using yaga.code.game.components.characterstate;
using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    class CM_MorozkoBreatOut : yaga.code.game.combat.datatypes.CombatMoveScript
    {
        public float EffectRadius = 3.0f;
        public float BreathOutDuration = 3.0f;
        public Buff BuffToBeApplied;
        public GameObject BreatheOutVFX;

        private bool isDuringBlowing;
        private float timelapse;
        private Transform IvanTransform;
        private Entity VFXEntity;
        private BuffHolder bh;

        void Start()
        {
            GameObject vfxGO = this.BreatheOutVFX.Spawn(this.sourceEntity.transform);
            VFXEntity = vfxGO.GetComponent<Entity>();
            vfxGO.transform.position = this.sourceEntity.transform.position;
        }

        public override void OnUpdate()
        {
            // Until the start animation completes this flag is false, so IvanTransform and bh are
            // never read before they are cached.
            if (this.isDuringBlowing)
            {
                ApplyBlizzardEffect();

                this.timelapse += YagaTime.GetElapsedGameTime(this.entity);

                var dist = Vector2.Distance(IvanTransform.position, this.sourceEntity.transform.position);

                // Either condition ends the effect. With the default BreathOutDuration of 3, it
                // stops on the first frame where the accumulated game time reaches 3, or earlier
                // if the player closes to 0.5 units or less.
                if (this.timelapse >= BreathOutDuration || dist <= 0.5f)
                {
                    StopBlizzard();
                }
            }
        }


        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            if (animationName == "breathe_out_start" && eventName == "Complete")
            {
                ChangeEntityAnimation("breathe_out_loop", true);

                // Only the first entry of Players is targeted, and every later update uses the
                // transform and BuffHolder cached here.
                IvanTransform = Globals.Instance.CurentGameState.Players[0].transform;
                bh = IvanTransform.GetComponent<BuffHolder>();
                // Resetting the timer here gives each loop the full BreathOutDuration.
                this.timelapse = 0f;
                this.isDuringBlowing = true;
            }
        }

        void ApplyBlizzardEffect()
        {
            var dist = Vector2.Distance(IvanTransform.position, this.sourceEntity.transform.position);

            // The comparison is strict, so at exactly EffectRadius (3.0 by default) the buff is
            // removed. While the player is inside, AddBuff is called on every frame.
            if (dist < EffectRadius)
            {
                if (bh)
                {
                    bh.AddBuff(BuffToBeApplied, null);
                }
            }
            else
            {
                if(bh)
                {
                    bh.RemoveBuff(BuffToBeApplied.Id);
                }
            }

        }

        void StopBlizzard()
        {
            isDuringBlowing = false;

            // A dead source gets no end animation, but the buff and VFX are still cleaned up
            // below.
            if (!sourceEntity.IsDead)
            {
                ChangeEntityAnimation("breathe_out_end", false);
            }

            if (bh)
            {
                bh.RemoveBuff(BuffToBeApplied.Id);
            }

            if (VFXEntity)
            {
                // The VFX entity is told through its own event to play its non-looping "end"
                // animation.
                VFXEntity.PostSelfEvent(YagaEvents.AnimationChanging, new
                    AnimationChangingEventArgs { AnimationName = "end", Loop = false, TimeScale = 1.0f });
            }
        }

        public override void OnCanceled()
        {
            base.OnCanceled();
            this.StopBlizzard();

        }
    }
}
