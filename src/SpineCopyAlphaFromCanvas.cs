/*
 * Every frame, also in the editor, copies the CanvasGroup's alpha onto this object's
 * SkeletonGraphic while keeping its RGB; nothing happens if either is missing.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SpineCopyAlphaFromCanvas : MonoBehaviour
{
  public CanvasGroup canvasGroup;
  private SkeletonGraphic skeleton;

  private void Awake()
  {
    skeleton = GetComponent<SkeletonGraphic>();

  }

  private void Update()
  {
    if (canvasGroup == null)
      return;

    if (skeleton)
    {
      Color c = skeleton.color;
      c.a = canvasGroup.alpha;
      skeleton.color = c;
    }

  }
}
