using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.entity_systems
{
    
    /// <summary>
    /// Runs a slow mo transition on the entities involved when damage is dealt:
    /// the defender while it is still alive, and the attacker on a powershot.
    /// </summary>
    internal class HitStunSystem : YagaSystem
    {
        /// <summary>
        /// Also keys this system's registration in the persistent event queue, so it must stay
        /// distinct from other listeners of the same event.
        /// </summary>
        private const string UniqueIdentifier = "HitStunSystem";

        // How much hit stun amount of seconds per MaxDamage damage.
        public float MaxTime = 0.5f;

        // How much hit stun nr frames per MaxDamage damage.
        public int MaxFrames = 20;

        // How much damage has to be dealt to get max hit stun.
        public float MaxDamage = 2;

        // How much of a handicap the attacker has. 0,5 -> attacker has a 50% less time of the calculated hit stun.
        [Range(0, 1f)] public float AttackerHandicap = 0.5f;

        // What is the minimum time scale ex: a 0.25 it will go from 1 -> 0.25 as a minimum.
        [Range(0, 1f)] public float MinTimeScale = 0.25f;

        // First gradually decrease the time scale from 1 -> MinTimeScale until FadeInEnd of the total duration.
        [Range(0, 1f)] public float FadeInEnd = 0.2f;

        // Gradually return to 1 from MinTimeScale starting at FadeOutStart of the total duration.
        [Range(0, 1f)] public float FadeOutStart = 0.8f;

        public HitStunType Type = HitStunType.Time;

        // Entities currently under hit stun, in order to avoid overlapping hit stuns.
        private List<Entity> hitStunnedEntities;

        protected override void OnStart()
        {
            base.OnStart();

            hitStunnedEntities = new List<Entity>();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            Globals.Instance.Events.ProcessPersistentEvents(GlobalGameEvents.Identifier.EntityHealthChanged,
                UniqueIdentifier, OnEntityDamaged);
        }

        /// <summary>
        /// Damage is scaled linearly against MaxDamage and is not clamped, so damage above
        /// MaxDamage gives more than MaxTime or MaxFrames. Example: 3 damage with MaxDamage 2 and
        /// MaxTime 0.5 gives 0.75 seconds.
        /// </summary>
        private void OnEntityDamaged(YagaEventArgs eventArgs)
        {
            var args = eventArgs as HitResultsEventArgs;

            // Healing and zero-damage changes arrive on the same event and must not slow anyone.
            if (args.DamageTaken <= 0)
            {
                return;
            }

            var fractionalDamage = args.DamageTaken / MaxDamage;

            switch (Type)
            {
                case HitStunType.Frames:
                {
                    // The cast truncates, so small hits can round to zero frames and then the
                    // coroutine ends at once.
                    var nrFrames = (int) (MaxFrames * fractionalDamage);
                    // A defender killed by this hit is not slowed.
                    if (args.DefenderHealth > 0)
                    {
                        TryStartFramesTransition(args.Defender, nrFrames);
                    }

                    if (args.Powershot)
                    {
                        // Example: 20 frames with a handicap of 0.5 gives the attacker 10 frames.
                        TryStartFramesTransition(args.Attacker, (int) (nrFrames * AttackerHandicap));
                    }
                }
                    break;
                case HitStunType.Time:
                {
                    var time = MaxTime * fractionalDamage;
                    
                    if (args.DefenderHealth > 0)
                    {
                        TryStartTimeTransition(args.Defender, time);
                    }
                    
                    if (args.Powershot)
                    {
                        TryStartTimeTransition(args.Attacker, time * AttackerHandicap);
                    }
                }
                    break;
            }
        }

        private void TryStartFramesTransition(Entity targetEntity, int nrFrames)
        {
            // An entity already in a transition is skipped, so a second hit never stacks or
            // restarts the slowdown.
            if (hitStunnedEntities.Contains(targetEntity))
            {
                return;
            }

            StartCoroutine(FramesTransition(targetEntity, nrFrames));
        }

        private void TryStartTimeTransition(Entity targetEntity, float time)
        {
            if (hitStunnedEntities.Contains(targetEntity))
            {
                return;
            }

            StartCoroutine(TimeTransition(targetEntity, time));
        }

        /// <summary>
        /// Eases the multiplier from 1 to MinTimeScale over the first FadeInEnd of the frames,
        /// holds it, then eases back toward 1 after FadeOutStart. Example: 20 frames with 0.2 and
        /// 0.8 gives a 4-frame fade-in, a hold, and a fade-out over the last frames.
        /// </summary>
        private IEnumerator FramesTransition(Entity targetEntity, int nrFrames)
        {
            hitStunnedEntities.Add(targetEntity);
            
            var currentFrame = 0;
            // The multiplier in effect before the stun is restored at the end, not forced back to
            // 1.
            var cachedTimeScale = targetEntity.TimeScaleMultiplier;
            while (currentFrame < nrFrames)
            {
                // With FadeInEnd of 0 this branch is never entered, which avoids a division by
                // zero.
                if (currentFrame < nrFrames * FadeInEnd)
                {
                    var lerp = Mathf.Lerp(1, MinTimeScale, currentFrame / (nrFrames * FadeInEnd));
                    targetEntity.TimeScaleMultiplier = lerp;
                }
                else if (currentFrame > nrFrames * FadeOutStart)
                {
                    var start = nrFrames * FadeOutStart;
                    var denumerator = nrFrames * (1 - FadeOutStart);
                    var lerp = Mathf.Lerp(MinTimeScale, 1, (currentFrame - start) / denumerator);
                    targetEntity.TimeScaleMultiplier = lerp;
                }
                else
                {
                    targetEntity.TimeScaleMultiplier = MinTimeScale;
                }

                currentFrame++;
                yield return null;
            }

            targetEntity.TimeScaleMultiplier = cachedTimeScale;
            hitStunnedEntities.Remove(targetEntity);
        }

        /// <summary>
        /// Same curve as the frame version, measured in seconds.
        /// </summary>
        private IEnumerator TimeTransition(Entity targetEntity, float totalTime)
        {
            hitStunnedEntities.Add(targetEntity);
            
            var currentTime = 0f;
            var cachedTimeScale = targetEntity.TimeScaleMultiplier;
            
            while (currentTime < totalTime)
            {
                if (currentTime < totalTime * FadeInEnd)
                {
                    var lerp = Mathf.Lerp(1, MinTimeScale, currentTime / (totalTime * FadeInEnd));
                    targetEntity.TimeScaleMultiplier = lerp;
                }
                else if (currentTime > totalTime * FadeOutStart)
                {
                    var start = totalTime * FadeOutStart;
                    var denumerator = totalTime * (1 - FadeOutStart);
                    var lerp = Mathf.Lerp(MinTimeScale, 1, (currentTime - start) / denumerator);
                    targetEntity.TimeScaleMultiplier = lerp;
                }
                else
                {
                    targetEntity.TimeScaleMultiplier = MinTimeScale;
                }

                // UI time is used so the slowdown does not lengthen its own duration.
                currentTime += YagaTime.GetElapsedUITime();
                yield return null;
            }

            targetEntity.TimeScaleMultiplier = cachedTimeScale;
            hitStunnedEntities.Remove(targetEntity);
        }
    }
}
