/*
 * Drives a Spine skeleton from entity events. It plays, queues and resumes animations and keeps
 * the skeleton's horizontal flip in step with the entity's facing. Requested names are trimmed and
 * then given a directional postfix when the skeleton has that variant. They are swapped for a
 * no-blood variant when blood is off, and the mesh sorting order can be overridden per object and
 * animation. Spine's start, event, complete and interrupt callbacks are turned back into
 * ANIM_EVENT posts on the entity, which other behaviours listen to. The cached animation names and
 * the UpDownActive flag are shared state: name lookup fills them, and facing updates read them.
 */
using System;
using Spine.Unity;
using UnityEngine;
using System.Collections.Generic;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.components;
using yaga.code.game.scriptableobjects;
using yaga.code.game.utils;
using System.Text;
using Spine;
using yaga.code.game.enums;

namespace yaga.code.game.behaviours
{
    public class AnimationPlayback : YagaBehaviour
    {
        [Spine.Unity.SpineAnimation]
        [Header("Default Animation Values")]
        public string defaultAnimationName = "idle";
        public float baseTimeScale = 1.0f;
        /// <summary>
        /// When the facing sign flips but the old and new x values sum to less than this, the
        /// previous flip is kept (see UpdateFacing).
        /// </summary>
        public float FlipThreshold = 0.01f;
        public bool DefaultLoop = true;
        public bool AllowFaceUpdate = true;

        [Header("Animations that are resumed when played again")]
        public bool EnableTimeTracking;
        /// <summary>
        /// Matched as substrings of the trimmed requested name, so an entry "walk" also covers any
        /// longer name containing it.
        /// </summary>
        public List<string> TrackedAnimations;
        public bool ForceReverseFlip;

        public SkeletonAnimation CurrentSkeleton;

        private MovementData movementData;
        private bool UpDownActive;
        /// <summary>
        /// Starts at 0, which Mathf.Sign treats as positive in the first comparison.
        /// </summary>
        private float lastFacingX;

        /// <summary>
        /// Holds the saved track time of at most the current animation, because it is cleared
        /// whenever a tracked change moves to a different name.
        /// </summary>
        private Dictionary<string, float> animationTimes;

        private MeshRenderer skeletonMesh;

        private StringBuilder animationNameBuilder;
        private HashSet<string> availableAnimations;

        public AnimationPlayback()
        { }

        public override void GetReferences()
        {
            base.GetReferences();
            movementData = GetComponent<MovementData>();

            animationTimes = new Dictionary<string, float>();

            skeletonMesh = GetComponent<MeshRenderer>();

            animationNameBuilder = new StringBuilder();
        }

        public void SetMoveData(MovementData moveData)
        {
            movementData = moveData;
        }

        private void InitializeSkeletonAnimation(SkeletonAnimation skeleton = null, bool? defaultLoop = null)
        {
            // An explicit skeleton wins, then the one already assigned, then one on this object.
            // If none is found, nothing is subscribed or played.
            CurrentSkeleton = skeleton ?? CurrentSkeleton ?? GetComponent<SkeletonAnimation>();

            if (CurrentSkeleton != null)
            {
                CurrentSkeleton.Initialize(true);
                // Each Spine callback is forwarded to the entity as an ANIM_EVENT by the handlers
                // below.
                CurrentSkeleton.state.Event += animation_Event;
                CurrentSkeleton.state.Start += animation_Start;
                CurrentSkeleton.state.Complete += animation_Complete;
                CurrentSkeleton.state.Interrupt += animation_EndOrInterrupted;

                // The set is cleared and refilled before the default animation plays, so its
                // checks see only names from the current skeleton.
                CacheAvailableAnimations();
                PlayDefaultAnimation(baseTimeScale, defaultLoop);
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            InitializeSkeletonAnimation();
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);

            switch (eventId)
            {
                case EventIds.ANIMATION_CHANGE:
                    AnimationChangedHandler(eventArgs);
                    break;
                case EventIds.ANIMATION_QUEUED:
                    AnimationQueuedHandler(eventArgs);
                    break;
                case EventIds.SKELETON_CHANGED:
                    SkeletonChangedHandler(eventArgs);
                    break;
                case EventIds.ANIM_PLAY_DEFAULT:
                    OnPlayDefaultAnimation(eventArgs);
                    break;
                case EventIds.ANIM_PLAY_CURRENT:
                    PlayCurrentAnimation();
                    break;
            }
        }

        /// <summary>
        /// Reports whether the skeleton has a current animation name, not whether a particular
        /// animation exists.
        /// </summary>
        public bool HasAnimation()
        {
            return CurrentSkeleton.AnimationName != null;
        }

        public void Update()
        {
            UpdateFacing();
        }

        /// <summary>
        /// Reuses one set and clears it, so after a skeleton change it holds only that skeleton's
        /// animation names.
        /// </summary>
        private void CacheAvailableAnimations()
        {
            if (availableAnimations == null)
            {
                availableAnimations = new HashSet<string>();
            }

            availableAnimations.Clear();
            var animations = CurrentSkeleton.skeleton.Data.Animations;
            for (int i = 0, n = animations.Count; i < n; i++)
            {
                var anim = animations.Items[i];
                availableAnimations.Add(anim.name);
            }
        }

        /// <summary>
        /// Fills the cache on first use if no skeleton has been initialized yet.
        /// </summary>
        private bool HasAnimation(string animationName)
        {
            if (availableAnimations == null)
            {
                CacheAvailableAnimations();
            }

            return availableAnimations.Contains(animationName);
        }

        /// <summary>
        /// Appends the postfix for the current facing and uses the result only if the skeleton
        /// defines it. For example, "idle" plus a postfix is kept only when that full name is
        /// cached, and otherwise plain "idle" is returned. With no movement data the name is
        /// returned unchanged and UpDownActive is left as it was.
        /// </summary>
        private string GetDirectionalAnimationName(string animation, MovementData movementData)
        {
            if (movementData == null)
            {
                return animation;
            }

            UpDownActive = false;

            animationNameBuilder.Length = 0;
            animationNameBuilder.Append(animation);
            animationNameBuilder.Append(YagaAnimsHelper.GetDirectionalPostfix(movementData.Facing));
            var animName = animationNameBuilder.ToString();

            // UpDownActive is set when a postfix made the name longer and that name exists.
            // UpdateFacing then stops flipping the skeleton to the left.
            UpDownActive = animName != animation;
            if (!HasAnimation(animName))
            {
                UpDownActive = false;
                return animation;
            }

            return animName;
        }

        /// <summary>
        /// ignoreThreshold forces the computed flip, bypassing the small-change guard, and
        /// ignoreUpDown clears UpDownActive first. It runs every frame from Update and once per
        /// animation change.
        /// </summary>
        public void UpdateFacing(bool ignoreThreshold = false, bool ignoreUpDown = false)
        {
            if (ignoreUpDown)
                UpDownActive = false;
        
            if (!AllowFaceUpdate)
                return;

            // Without movement data the flip is fixed to ForceReverseFlip.
            if (movementData == null)
            {
                CurrentSkeleton.skeleton.FlipX = ForceReverseFlip;
                return;
            }

            // A zero x keeps the current flip unless a directional animation is active, in which
            // case it falls through and unflips.
            if (movementData.Facing.x == 0 && !UpDownActive)
            {
                return;
            }

            // Faces left (flipped) only for negative x on a non-directional animation, and
            // ForceReverseFlip inverts the result.
            var facingBool = movementData.Facing.x < 0 && !UpDownActive;

            if (ForceReverseFlip)
                facingBool = !facingBool;
        
            var isOppositeDirections = Mathf.Sign(movementData.Facing.x) != Mathf.Sign(lastFacingX);
            // Example with FlipThreshold 0.01: lastFacingX 0.004 and new x -0.002 have opposite
            // signs and sum to 0.002, so the old FlipX is kept. With lastFacingX 0.5 and new x
            // -0.3 the sum is 0.2, so the flip is applied.
            var isSmallEnoughToIgnore = (movementData.Facing.x + lastFacingX) < FlipThreshold; 
        
            if (!ignoreThreshold && isOppositeDirections && isSmallEnoughToIgnore)
            {
                facingBool = CurrentSkeleton.skeleton.FlipX;
            }

            CurrentSkeleton.skeleton.FlipX = facingBool;
            lastFacingX = movementData.Facing.x;
        }

        private void OnPlayDefaultAnimation(YagaEventArgs eventArgs)
        {
            var animArgs = eventArgs as AnimationChangingEventArgs;
            PlayDefaultAnimation(animArgs.TimeScale);
        }

        /// <summary>
        /// Plays the default animation name, looping as the caller asks or else as DefaultLoop
        /// says.
        /// </summary>
        private void PlayDefaultAnimation(float timeScale, bool? defaultLoop = null)
        {
            TryChangeAnimation(defaultAnimationName, defaultLoop ?? DefaultLoop);
        }

        private void PlayCurrentAnimation()
        {
            var name = CurrentSkeleton.AnimationName;
            var loop = CurrentSkeleton.state.GetCurrent(0).loop;
            // Undoes the base multiplier that PlayAnimation applies again. With baseTimeScale 2
            // and the skeleton at 3, this passes 1.5, and PlayAnimation sets 2 × 1.5 = 3. A zero
            // base falls back to 1.
            var timeScale = baseTimeScale != 0f ? CurrentSkeleton.timeScale / baseTimeScale : 1f;
            TryChangeAnimation(name, loop, timeScale, doNothingIfSameAnimation: true);
        }

        private void AnimationChangedHandler(YagaEventArgs eventArgs)
        {
            var animArgs = eventArgs as AnimationChangingEventArgs;

            TryChangeAnimation(animArgs.AnimationName, animArgs.Loop, animArgs.TimeScale, animArgs.DoNothingIfSameAnimation);
        }

        /// <summary>
        /// Main play path for change, default and current requests. It trims the name, picks a
        /// directional variant and refreshes the flip without the threshold. With
        /// doNothingIfSameAnimation it returns early when the resolved name is already playing.
        /// Otherwise it plays the animation, saving and restoring track time for tracked
        /// animations.
        /// </summary>
        private void TryChangeAnimation(string simpleAnimationName, bool loop, float timeScale = 1f, bool doNothingIfSameAnimation = false)
        {
            simpleAnimationName = YagaAnimsHelper.TrimModifiedAnimationName(simpleAnimationName);

            var animName = GetDirectionalAnimationName(simpleAnimationName, movementData);
            // Uses the facing that was just resolved for the new name, so the flip matches the
            // chosen directional variant immediately.
            UpdateFacing(true);

            CurrentSkeleton.Update(0);

            // The comparison uses the directional name, so the same base animation with a
            // different postfix still restarts.
            if (doNothingIfSameAnimation && animName == CurrentSkeleton.AnimationName)
            {
                return;
            }

            // Saves the current entry's track time under the current trimmed name. If the
            // requested name differs, older times are dropped first. Example: "walk" at 0.7s
            // requested again stores walk → 0.7, restarts it, then restores 0.7. Switching from
            // "walk" to "run" clears the map first, so "run" starts from zero.
            if (EnableTimeTracking && IsAnimationTracked(simpleAnimationName))
            {
                var currentAnimationName = CurrentSkeleton.AnimationName;
                currentAnimationName = YagaAnimsHelper.TrimModifiedAnimationName(currentAnimationName);
                if (simpleAnimationName != currentAnimationName)
                {
                    animationTimes.Clear();
                }

                var currentAnimationTime = CurrentSkeleton.state.GetCurrent(0).TrackTime;            
                animationTimes[currentAnimationName] = currentAnimationTime;
            }

            PlayAnimation(animName, loop, timeScale);

            // The restore runs after SetAnimation, so it overwrites the fresh entry's track time
            // on track 0.
            if (EnableTimeTracking && IsAnimationTracked(simpleAnimationName) && animationTimes.ContainsKey(simpleAnimationName))
            {
                CurrentSkeleton.state.GetCurrent(0).TrackTime = animationTimes[simpleAnimationName];
            }
        }

        /// <summary>
        /// Queued names get a directional postfix but are not trimmed, and the facing is not
        /// refreshed here.
        /// </summary>
        private void AnimationQueuedHandler(YagaEventArgs eventArgs)
        {
            var animArgs = eventArgs as AnimationChangingEventArgs;

            var animName = GetDirectionalAnimationName(animArgs.AnimationName, movementData);
            QueueAnimation(animName, animArgs.Loop, animArgs.TimeScale);
        }

        void SkeletonChangedHandler(YagaEventArgs eventArgs)
        {
            var skeletonChangeArgs = eventArgs as SkeletonChangingEventArgs;

            // Rebinds to the new skeleton, rebuilds the name cache and plays the default animation
            // with the requested first loop setting.
            InitializeSkeletonAnimation(skeletonChangeArgs.Skeleton, skeletonChangeArgs.LoopFirstAnim);
        }

        /// <summary>
        /// Handles two named Spine events directly. "Translation" writes its int into the movement
        /// data, and "Screenshake" posts a tiny camera shake when Globals exists. Every event,
        /// including these two, is then forwarded with its parameters.
        /// </summary>
        void animation_Event(TrackEntry trackEntry, Spine.Event e)
        {
            if (e.Data.Name == "Translation" && movementData != null)
            {
                movementData.AnimationTranslationFlag = e.Int;
            }

            if (e.data.name == "Screenshake" && Globals.Instance)
            {
                Globals.Instance.Events.PostPersistentEvent(EventIds.CAMERA_SHAKE, new CameraShakeEventArgs { Type = ShakeType.Tiny });
            }

            // Carries both the trimmed and raw animation names so listeners can match either form.
            entity.PostSelfEvent(EventIds.ANIM_EVENT, new AnimationEventArgs
            {
                AnimationName = YagaAnimsHelper.TrimModifiedAnimationName(trackEntry.Animation.Name),
                AnimationRawName = trackEntry.Animation.Name,
                AnimationEvent = e.Data.name,
                FloatParam = e.Float,
                IntParam = e.Int,
                StringParam = e.String
            });
        }

        /// <summary>
        /// The "Start", "Complete" and "Interrupted" names posted by these handlers are the strings
        /// listeners such as AnimationRandomizer compare against.
        /// </summary>
        private void animation_Start(TrackEntry trackEntry)
        {
            entity.PostSelfEvent(EventIds.ANIM_EVENT, new AnimationEventArgs
            {
                AnimationName = YagaAnimsHelper.TrimModifiedAnimationName(trackEntry.Animation.Name),
                AnimationRawName = trackEntry.Animation.Name,
                AnimationEvent = "Start",
                FloatParam = 0,
                IntParam = 0,
                StringParam = null
            });
        }

        private void animation_Complete(TrackEntry trackEntry)
        {
            entity.PostSelfEvent(EventIds.ANIM_EVENT, new AnimationEventArgs
            {
                AnimationName = YagaAnimsHelper.TrimModifiedAnimationName(trackEntry.Animation.Name),
                AnimationEvent = "Complete", 
                FloatParam = 0, 
                IntParam = 0, 
                StringParam = null
            });
        }

        private void animation_EndOrInterrupted(TrackEntry trackEntry)
        {
            entity.PostSelfEvent(EventIds.ANIM_EVENT, new AnimationEventArgs
            {
                AnimationName = YagaAnimsHelper.TrimModifiedAnimationName(trackEntry.Animation.Name),
                AnimationEvent = "Interrupted", 
                FloatParam = 0, 
                IntParam = 0, 
                StringParam = null
            });
        }

        /// <summary>
        /// Swaps to the no-blood name only when blood is disabled and the skeleton has that
        /// variant; otherwise the bloody name plays as is.
        /// </summary>
        void PlayAnimation(string animationName, bool loop, float timeScale = 1f)
        {
            if (YagaAnimsHelper.IsAnimationBloody(animationName) && !YagaGame.MetaData.Settings.IsBloodEnabled)
            {
                var noBloodName = YagaAnimsHelper.GetNoBloodName(animationName);
                if (HasAnimation(noBloodName))
                {
                    animationName = noBloodName;
                }
            }

            // The requested scale is relative to baseTimeScale, so 0.5 with a base of 2 runs the
            // skeleton at 1.
            CurrentSkeleton.timeScale = baseTimeScale * timeScale;
            CurrentSkeleton.state.SetAnimation(0, animationName, loop);

            // The first tweakable entry matching both this object's name and the final animation
            // name sets the sorting order. Without a match the order is left unchanged.
            var objLayer = TryGetAnimationLayer(gameObject.name, animationName);
            if (objLayer != null)
            {
                skeletonMesh.sortingOrder = objLayer.Value;
            }
        }

        /// <summary>
        /// Substring test, so the first tracked entry contained anywhere in the name counts.
        /// </summary>
        private bool IsAnimationTracked(string animationName)
        {
            foreach (var trackedAnimation in TrackedAnimations)
            {
                if (animationName.Contains(trackedAnimation))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null when Globals is not present, so no layer override applies.
        /// </summary>
        private int? TryGetAnimationLayer(string objectName, string animationName)
        {
            if (Globals.Instance == null)
            {
                return null;
            }

            foreach (var layer in Globals.Instance.GameFeelTweakables.VFXAnimationLayers)
            {
                if (layer.ObjectName == objectName && layer.AnimationName == animationName)
                {
                    return layer.Layer;
                }
            }

            return null;
        }

        /// <summary>
        /// Appended to track 0 after the current entry with zero delay, so it follows rather than
        /// interrupts what is playing.
        /// </summary>
        void QueueAnimation(string animationName, bool loop, float timeScale = 1f)
        {
            CurrentSkeleton.state.AddAnimation(0, animationName, loop, 0);
        }
    }
}
