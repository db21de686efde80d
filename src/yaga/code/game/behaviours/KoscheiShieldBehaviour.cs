/*
 * Plays the animations of Koschei's shield. ShieldEnabled tracks whether the shield is up.
 * EnableShield plays "appear" or "disappear" only when that flag actually changes, and ShieldHit
 * plays "was_hit" only while the shield is up. Completion of either "appear" or "was_hit" returns
 * the shield to a looping "idle".
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class KoscheiShieldBehaviour : YagaBehaviour
    {
        /// <summary>
        /// Starts true to match the appear animation played in Start, so an early
        /// EnableShield(true) does not replay it.
        /// </summary>
        bool ShieldEnabled = true;


        void Start()
        {
            //appear
            YagaEventsHelper.ChangeAnimation(entity, "appear", false, 1.0f);
        }

        void Update()
        {

        }

        public void EnableShield(bool enable)
        {
            if (enable)
            {
                if (!ShieldEnabled)
                {
                    YagaEventsHelper.ChangeAnimation(entity, "appear", false, 1.0f);
                }
            }
            else
            {
                if (ShieldEnabled)
                {
                    YagaEventsHelper.ChangeAnimation(entity, "disappear", false, 1.0f);
                }
            }

            // The flag is set after the checks, so repeated calls with the same value do nothing.
            ShieldEnabled = enable;
        }

        public void ShieldHit()
        {
            if (ShieldEnabled)
            {
                YagaEventsHelper.ChangeAnimation(entity, "was_hit", false, 1.0f);
            }
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            switch (eventId)
            {
                case AnimationChangedEvent.ID:
                    var animData = eventArgs as AnimationEventArgs;

                    // Both appear and was_hit chain back to idle on Complete; disappear has no
                    // follow-up animation.
                    if (animData.AnimationName == "appear")
                    {
                        if (animData.AnimationEvent == "Complete")
                        {
                            YagaEventsHelper.ChangeAnimation(entity, "idle", true, 1.0f);
                        }
                    }

                    if (animData.AnimationName == "was_hit")
                    {
                        if (animData.AnimationEvent == "Complete")
                        {
                            YagaEventsHelper.ChangeAnimation(entity, "idle", true, 1.0f);
                        }
                    }
                    break;
            }

            base.OnSelfEvent(eventId, eventArgs);
        }

    }
}
