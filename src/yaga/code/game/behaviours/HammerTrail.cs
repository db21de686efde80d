/*
 * Controls a hammer's visual trail. FadeOut stops the sparkle and smoke particles and shrinks the
 * trail's time to zero over several frames, while FadeIn restarts the particles and restores the
 * saved trail time. Every part is optional and skipped when unassigned.
 */
using System.Collections;
using yaga.code.engine;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.behaviours
{
    [RequireComponent(typeof(HammerTrailSelfdrestuct))]
    class HammerTrail : YagaBehaviour {
        public ParticleSystem PsSparkles;
        public ParticleSystem PsSmoke;
        public TrailRenderer TrailRenderer;
        private float oldTrailTime;

        public float TransitionOutSpeed = 0.1f;

        public void Awake() {
            if(TrailRenderer) {
                // Saving the time at Awake gives FadeIn a value to restore even before any
                // FadeOut.
                oldTrailTime = TrailRenderer.time;
            }
        }

        public void FadeOut() {
            if(PsSparkles) {
                PsSparkles.Stop();
            }
            if(PsSmoke) {
                PsSmoke.Stop();
            }
            if(TrailRenderer) {
                oldTrailTime = TrailRenderer.time;
                StartCoroutine(DecreaseTrail());
            }
        }

        public void FadeIn() {
            if(PsSparkles) {
                // Passing true also plays the particle system's children.
                PsSparkles.Play(true);
            }
            if(PsSmoke) {
                PsSmoke.Play(true);
            }
            if(TrailRenderer) {
                TrailRenderer.time = oldTrailTime;
            }
        }

        private IEnumerator DecreaseTrail() {
            if(TrailRenderer) {
                oldTrailTime = TrailRenderer.time;
                // The trail time drops by TransitionOutSpeed per second of game time; a time of
                // 0.5 at speed 0.1 takes about 5 seconds. The loop stops once the value reaches
                // zero or goes below it.
                while(TrailRenderer.time > 0) {
                    TrailRenderer.time -= TransitionOutSpeed * YagaTime.GetElapsedGameTime(null);
                    yield return null;
                }
            }
        }
    }
}
