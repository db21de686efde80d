/*
 * MonoBehaviour whose Start is empty, so attaching it applies nothing.
 */
using UnityEngine;

public class UISettingsValuesApplier : MonoBehaviour
{
    void Start()
    {
        
    }
}
