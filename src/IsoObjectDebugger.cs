/*
 * Editor helper on a context menu: finds each SpriteRenderer on this object and its children that
 * has no IsometricObject, logs how many, then adds one to each.
 */
using System.Collections.Generic;
using UnityEngine;

public class IsoObjectDebugger : MonoBehaviour
{
    public string USAGE = "RIGHT CLICK COMPONENT -> Add Iso To Sprites";

    [ContextMenu("Add Iso To Sprites")] 
    void AddIsoToSprites()
    {
        // Default GetComponentsInChildren skips inactive objects, so their sprites are neither
        // counted nor given the component.
        SpriteRenderer[] allSprites = GetComponentsInChildren<SpriteRenderer>();
        List<SpriteRenderer> noIsoObjSprites = new List<SpriteRenderer>();

        for (int i = 0; i < allSprites.Length; i++)
        {
            if (allSprites[i].GetComponent<IsometricObject>() == null)
            {
                noIsoObjSprites.Add(allSprites[i]);
            }
        }
        
        Debug.Log($"{noIsoObjSprites.Count}/{allSprites.Length} sprites missing IsoObj! Adding them now.");

        for (int i = 0; i < noIsoObjSprites.Count; i++)
        {
            noIsoObjSprites[i].gameObject.AddComponent<IsometricObject>();
        }
    }
}
