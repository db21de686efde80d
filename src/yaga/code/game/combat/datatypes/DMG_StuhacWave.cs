using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.combat.datatypes
{
    /// <summary>
    /// A shock wave of segments (StuhacWaveBehaviour children) rolling from its source toward the
    /// target: each segment strikes with its source's attack and throws the player back when
    /// near.
    /// </summary>
    public class DMG_StuhacWave : YagaBehaviour
    {
        public Entity Source;
        public Transform Target;

        /// <summary>
        /// How far a segment throws the player back.
        /// </summary>
        public float PushbackDistance = 2f;

        private bool launched;

        public override void Initialize()
        {
            base.Initialize();
            launched = false;
        }

        /// <summary>
        /// The spawner sets Source and Target after the wave is spawned, so they are handed on at
        /// its first update.
        /// </summary>
        public override void OnUpdate()
        {
            base.OnUpdate();
            if (launched)
            {
                return;
            }

            launched = true;
            if (Target != null)
            {
                Vector2 direction = Target.position - transform.position;
                transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg, Vector3.forward);
            }

            foreach (StuhacWaveBehaviour segment in GetComponentsInChildren<StuhacWaveBehaviour>())
            {
                segment.SourceEntity = Source;
                segment.DMGStuhaWave = this;
            }
        }

        public void TryPushPlayer(Vector3 position, float radius)
        {
            Entity player = Globals.Instance.CurentGameState.GetPlayer(0).Entity;
            if (Vector2.Distance(player.transform.position, position) > radius)
            {
                return;
            }

            player.PostSelfEvent(EntityEvents.Pushback, new PushbackEventArgs
            {
                Distance = PushbackDistance,
                PusherPosition = position,
                PushbackCurve = Globals.Instance.GameFeelTweakables.PushbackCurve
            });
        }
    }
}
