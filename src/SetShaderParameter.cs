/*
 * Sets the named float shader property on this object's renderer material to a random value
 * between min and max when the object starts.
 */
using UnityEngine;

public class SetShaderParameter : MonoBehaviour {

    public string parameterName;
    public float min;
    public float max = Mathf.PI;

    void Start()
    {
        GetComponent<Renderer>().material.SetFloat(parameterName, Random.Range(min, max));
    }
}
