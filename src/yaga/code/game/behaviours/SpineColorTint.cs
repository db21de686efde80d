/*
 * Applies Tint to the Spine skeleton's colour on every update, also in edit mode. It fetches the
 * SkeletonAnimation again whenever the cached reference is null, for example when GetReferences
 * has not run.
 */
using Spine.Unity;
using UnityEngine;
using yaga.code.engine;

namespace yaga.code.game.behaviours
{
  [ExecuteInEditMode]
  [RequireComponent(typeof(SkeletonAnimation))]
  class SpineColorTint : YagaBehaviour
  {
    public Color Tint;
    private SkeletonAnimation skeleton;

    public override void GetReferences()
    {
      base.GetReferences();

      GetSkeleton();
    }

    private void GetSkeleton()
    {
      skeleton = GetComponent<SkeletonAnimation>();
    }

    public override void OnUpdate()
    {
      base.OnUpdate();

      if (skeleton == null)
      {
        GetSkeleton();
      }

      skeleton.skeleton.SetColor(Tint);
    }
  }
}
