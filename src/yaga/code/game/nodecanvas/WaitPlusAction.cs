/*
 * Waits either a fixed Duration or, when IsRandom is set, a random time between MinDuration and
 * MaxDuration. It counts down using the agent's Entity game time from YagaTime and then succeeds.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas
{
    [Category("Yaga")]
    [Name("Wait+")]
    [Icon("yaga")]
    public class WaitPlusAction : ActionTask
    {
        public BBParameter<float> Duration;
        public bool IsRandom;
        public float MinDuration;
        public float MaxDuration;
        private float waitTime;
        private Entity entity;

        protected override string info
        {
            get
            {
                // Only the fields in use are shown, so the editor label matches the chosen mode.
                if (IsRandom)
                    return string.Format("Wait between {0} and {1} seconds.", MinDuration, MaxDuration);
                else
                    return string.Format("Wait for {0} seconds.", Duration);
            }
        }

        protected override void OnExecute()
        {
            base.OnExecute();
            // Duration is ignored when IsRandom is set; with MinDuration 1 and MaxDuration 3 the
            // wait is any float from 1 to 3.
            waitTime = IsRandom ? Random.Range(MinDuration, MaxDuration) : Duration.value;
            entity = agent.GetComponent<Entity>();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // A wait that starts at zero or below succeeds on the first update; otherwise success
            // comes on the update after the count reaches zero.
            if (waitTime <= 0)
                EndAction(true);
            else
                waitTime -= YagaTime.GetElapsedGameTime(entity);
        }
    }
}
