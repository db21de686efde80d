using UnityEngine;

/// <summary>
/// Resets world rotation to identity every frame, so the object stays upright under a rotating
/// parent.
/// </summary>
public class LockRotation : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        transform.rotation = Quaternion.identity;
    }
}
