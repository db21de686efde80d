// Stand-in for Amplify Color's camera effect: it holds its colour grading table; drawing it is the renderer's.
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour
{
    public Texture LutTexture;
}
