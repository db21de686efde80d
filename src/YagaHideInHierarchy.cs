/*
 * Hides this GameObject from Unity's Hierarchy and Inspector once Start runs.
 */
using UnityEngine;

public class YagaHideInHierarchy : MonoBehaviour
{
    private void Start()
    {
        this.gameObject.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector;
    }
}
