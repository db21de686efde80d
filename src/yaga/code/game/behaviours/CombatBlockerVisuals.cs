/*
 * Animates one piece of the arena wall through its appear, raised and lowered states. When
 * references are gathered, it caches an optional Spine SkeletonAnimation and a Renderer, and it
 * hides itself if HideAfterSpawn is set. Raise and Lower each wait for their delay in a coroutine.
 * Raise then shows the piece and requests a one-shot "appear" animation, and Lower requests
 * "death". OnSelfEvent reacts to the Complete events of those animations. After "appear" it either
 * freezes the skeleton or switches to a looping "idle". After "death" it hides the piece and may
 * recycle it.
 */
using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;
using Spine.Unity;
using yaga.code.game.content;

namespace yaga.code.game.behaviours
{
    public class CombatBlockerVisuals : YagaBehaviour
    {
        private bool isSkeletonAnimation = false;
        private SkeletonAnimation mySkeleton;
        private Renderer myRenderer;
        public bool HideAfterSpawn = true;
        public bool PauseAnimationWhileRaised = true;
        public bool RecycleAfterHidden = true;

        public override void GetReferences()
        {
            base.GetReferences();
            mySkeleton = GetComponent<SkeletonAnimation>();
            // A Renderer is expected on this object, because SetMyVisibility uses it without a
            // check.
            myRenderer = GetComponent<Renderer>();
            isSkeletonAnimation = (mySkeleton != null);

            if (HideAfterSpawn)
            {
                SetMyVisibility(false);
            }
        }

        /// <summary>
        /// Disabling the SkeletonAnimation as well as the Renderer stops the skeleton from being
        /// animated while the piece is hidden.
        /// </summary>
        void SetMyVisibility(bool visiblity)
        {
            if (isSkeletonAnimation)
            {
                mySkeleton.enabled = visiblity;
            }
            myRenderer.enabled = visiblity;
        }

        IEnumerator RaiseCoroutine(float delay = 0f)
        {
            yield return new WaitForSeconds(delay);
            SetMyVisibility(true);
            // Sprites without a skeleton simply appear; they have no animation.
            if (isSkeletonAnimation)
            {
                entity.PostSelfEvent(YagaEvents.AnimationChanging, new AnimationChangingEventArgs
                {
                    AnimationName = "appear",
                    Loop = false
                });
            }
        }

        /// <summary>
        /// The delay is in seconds of WaitForSeconds time, so a delay of 0 still waits until the
        /// coroutine resumes.
        /// </summary>
        public void Raise(float delay = 0f)
        {
            StartCoroutine(RaiseCoroutine(delay));
        }

        IEnumerator LowerCoroutine(float delay = 0f)
        {
            yield return new WaitForSeconds(delay);
            // The skeleton is enabled again here, because a paused raised state left it disabled
            // and "death" could not play otherwise.
            if (isSkeletonAnimation)
            {
                mySkeleton.enabled = true;
                entity.PostSelfEvent(YagaEvents.AnimationChanging, new AnimationChangingEventArgs
                {
                    AnimationName = "death",
                    Loop = false
                });
            }
            else
            {
                // Without a skeleton no "death" Complete event is posted by this class, so this
                // path hides the piece but does not recycle it.
                SetMyVisibility(false);
            }
        }

        public void Lower(float delay = 0f)
        {
            StartCoroutine(LowerCoroutine(delay));
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            if (eventId == YagaEvents.AnimationEvent)
            {
                var animationEventArgs = eventArgs as AnimationEventArgs;
                if (animationEventArgs.AnimationName == "death" && animationEventArgs.AnimationEvent == "Complete")
                {
                    // The piece is hidden before it is recycled, so it does not flash visible
                    // before the next Raise.
                    SetMyVisibility(false);
                    if (RecycleAfterHidden)
                    {
                        this.Recycle();
                    }
                }
                if (animationEventArgs.AnimationName == "appear" && animationEventArgs.AnimationEvent == "Complete")
                {
                    // Disabling the skeleton holds the last frame of "appear" for as long as the
                    // wall stays raised.
                    if (isSkeletonAnimation && PauseAnimationWhileRaised)
                    {
                        mySkeleton.enabled = false;
                    }
                    else
                    {
                        entity.PostSelfEvent(YagaEvents.AnimationChanging, new AnimationChangingEventArgs
                        {
                            AnimationName = "idle",
                            Loop = true
                        });
                    }
                }
            }
        }
    }
}
