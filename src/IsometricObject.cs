using UnityEngine;

/// <summary>
/// Draws its renderers in the order of the isometric view: what stands lower on the screen, by
/// the position of Target (this object when none), is drawn in front.
/// </summary>
public class IsometricObject : MonoBehaviour
{
    public Transform Target;

    private void LateUpdate()
    {
        Transform source = Target != null ? Target : transform;
        int order = -Mathf.RoundToInt(source.position.y * 100f);
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            r.sortingOrder = order;
        }
    }
}
