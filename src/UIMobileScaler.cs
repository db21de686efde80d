/*
 * Stores a mobile relative scale of 1.1; Start is empty.
 */
using UnityEngine;

public class UIMobileScaler : MonoBehaviour
{
    private float mobileRelativeScale = 1.1f;

    private void Start()
    {
    }
}
