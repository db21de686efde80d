// Stand-in for spine-unity's SkeletonAnimation (namespace Spine.Unity): the component that builds a skeleton
// and its AnimationState from its SkeletonDataAsset on Awake, plays its starting animation, and advances the
// state each Update by Time.deltaTime times its timeScale. Drawing is the renderer's and is not done.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        [SerializeField] protected string _animationName;
        public bool loop;
        public float timeScale = 1f;

        Skeleton skeletonInstance;
        Spine.AnimationState stateInstance;

        public Skeleton skeleton => skeletonInstance;
        public Skeleton Skeleton => skeletonInstance;
        public Spine.AnimationState state => stateInstance;
        public Spine.AnimationState AnimationState => stateInstance;

        /// <summary>The name of the animation on track 0, or null.</summary>
        public string AnimationName => stateInstance?.GetCurrent(0)?.Animation.Name;

        public virtual void Awake() => Initialize(false);

        /// <summary>Builds the skeleton and a new AnimationState; once built, only again when overwrite is true.</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (skeletonInstance != null && !overwrite) return;
            skeletonInstance = null;
            stateInstance = null;
            if (skeletonDataAsset == null)
            {
                Debug.LogError("Missing SkeletonData asset on " + name);
                return;
            }
            SkeletonData data = skeletonDataAsset.GetSkeletonData(false);
            skeletonInstance = new Skeleton(data);
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default") skeletonInstance.SetSkin(initialSkinName);
            stateInstance = new Spine.AnimationState(data);
            if (!string.IsNullOrEmpty(_animationName) && data.FindAnimation(_animationName) != null)
            {
                stateInstance.SetAnimation(0, _animationName, loop);
                Update(0f);
            }
        }

        public virtual void Update() => Update(Time.deltaTime);

        /// <summary>Advances the animation state by deltaTime times timeScale.</summary>
        public virtual void Update(float deltaTime)
        {
            if (stateInstance == null) return;
            stateInstance.Update(deltaTime * timeScale);
        }
    }
}
