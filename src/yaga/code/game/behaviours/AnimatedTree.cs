/*
 * Feeds a tree's sway shader. It picks one random speed per instance when references are gathered.
 * Every update it then writes Speed, that random addition and Amplitude into the renderer's
 * material.
 */
using yaga.code.engine;
using UnityEngine;

namespace yaga.code.game.behaviours
{
    class AnimatedTree : YagaBehaviour
    {
        private float randomSpeed;
        public float Speed = 5f;
        public Vector2 RandomSpeedBounds = new Vector2(0, 5f);
        public Vector2 Amplitude = new Vector2(0.05f, 0.01f);

        private Renderer myRenderer;

        public override void GetReferences()
        {
            base.GetReferences();

            // The float overload of Random.Range is inclusive, so the default bounds (0, 5) give
            // any speed from 0 to 5.
            randomSpeed = Random.Range(RandomSpeedBounds.x, RandomSpeedBounds.y);
            myRenderer = GetComponent<Renderer>();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            myRenderer.material.SetFloat("_Speed", Speed);
            myRenderer.material.SetFloat("_RandomSpeedAddition", randomSpeed);
            myRenderer.material.SetVector("_Amplitude", Amplitude);
        }
    }
}
