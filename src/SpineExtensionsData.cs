/*
 * Runs the SkeletonAnimation only while this object's renderer is visible to a camera. Awake turns
 * it off, then each Update sets it from Renderer.isVisible.
 */
using Spine.Unity;
using UnityEngine;
using Spine;
using yaga.code.engine;

[RequireComponent(typeof(SkeletonAnimation))]
public class SpineExtensionsData : YagaComponent
{
    [Header("Animation Optimizations")]
    public bool disableOffScreen;

    [HideInInspector]
    public SkeletonAnimation Skeleton
    {
        get; private set;
    }

    private Renderer myRenderer;

    public void Awake()
    {
        Skeleton = GetComponent<SkeletonAnimation>();
        myRenderer = GetComponent<Renderer>();
        Skeleton.enabled = false; 
    }

    public void Update()
    {
        Skeleton.enabled = myRenderer.isVisible;
    }
}
