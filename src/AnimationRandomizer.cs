/*
 * Plays a randomly picked animation from the inspector list each time the skeleton's entity
 * reports that an animation has completed. Start finds the SkeletonAnimation among this object's
 * children and registers for events on that skeleton's Entity, so the completion events come from
 * there rather than from this object.
 */
using System;
using UnityEngine;
using yaga.code.engine;
using Spine.Unity;
using yaga.code.game.behaviours;
using yaga.code.game.utils;
using yaga.code.game.scriptableobjects;
using DG.Tweening;
using Random = UnityEngine.Random;

[RequireComponent(typeof(AnimationPlayback))]
public class AnimationRandomizer : MonoBehaviour
{
    public string[] animations;

    private SkeletonAnimation skeleton;
    private Entity skeletonEntity;
    /// <summary>
    /// Matches the event name that AnimationPlayback posts when a Spine track entry completes.
    /// </summary>
    private const string CompleteAnimation = "Complete";

    private void Start()
    {
        skeleton = GetComponentInChildren<SkeletonAnimation>();
        skeletonEntity = skeleton.GetComponent<Entity>();

        skeletonEntity.RegisterForEvents(OnAnimationEvent);
    }

    private void OnAnimationEvent(uint eventId, YagaEventArgs eventArgs)
    {
        if (eventId == EventIds.ANIM_EVENT)
        {
            var animArgs = eventArgs as AnimationEventArgs;
            if (animArgs.AnimationEvent == CompleteAnimation)
            {
                // Random.Range with int arguments excludes the upper bound, so with three names
                // the index is 0, 1 or 2.
                var newAnimation = animations[Random.Range(0, animations.Length)];
                YagaEventsHelper.ChangeAnimation(skeletonEntity, newAnimation);
            }
        }
    }
}
