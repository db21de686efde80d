/*
 * Detaches this object from its parent at the end of the frame in which it becomes enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParentRemoval : MonoBehaviour
{
    private void OnEnable()
    {
        StartCoroutine(WaitForNewLocation());
    }

    private IEnumerator WaitForNewLocation()
    {
        yield return new WaitForEndOfFrame();
        transform.parent = null;
    }
}
