/*
 * Shows a full-screen splash image once per run, tracked by a static flag that all instances
 * share. On the first instance, Awake hides the object and its image and sets the flag, so later
 * instances return at once. The fade coroutine brightens the image from black to white in about
 * half a second and holds it for 1.75 seconds. It then darkens it again, fades its alpha out over
 * about a second, deactivates the object, unloads the sprite and sets the flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AppleArcadeSplash : MonoBehaviour
{
	[SerializeField]
	private Image AppleArcadeSplashImage;

	/// <summary>
	/// Static, so its value lasts across scene loads for every instance; only this class can set
	/// it.
	/// </summary>
	public static bool AppleArcadeSplashFinished
	{
		get;
		private set;
	}

	private void Awake()
	{
		if (AppleArcadeSplashFinished)
		{
			return;
		}
		gameObject.SetActive(false);
		AppleArcadeSplashImage.gameObject.SetActive(false);
		AppleArcadeSplashFinished = true;
	}

	private void Start()
	{
        if (AppleArcadeSplashFinished)
        {
            return;
        }
    }

    private IEnumerator ArcadeSplashFadeCoroutine()
    {
        float alpha = 0;
        while(alpha<1)
        {
            alpha += Time.deltaTime*2;
            AppleArcadeSplashImage.color = new Color(alpha, alpha, alpha, 1);
            yield return null;
        }
        AppleArcadeSplashImage.color = new Color(1, 1, 1, 1);
        yield return new WaitForSeconds(1.75f);
        alpha = 1; 
        while (alpha > 0)
        {
            alpha -= Time.deltaTime*2;
            AppleArcadeSplashImage.color = new Color(alpha, alpha, alpha, 1);
            yield return null;
        }
        // The image is black at this point, so this last pass fades its alpha from 1 to 0 and
        // uncovers whatever lies behind it.
        alpha = 1;
        while (alpha > 0)
        {
            alpha -= Time.deltaTime;
            AppleArcadeSplashImage.color = new Color(0, 0, 0, alpha);
            yield return null;
        }
        gameObject.SetActive(false);
        // The sprite reference is cleared before the asset is unloaded, so the Image no longer
        // points at the unloaded sprite.
        Sprite asset = AppleArcadeSplashImage.sprite;
        AppleArcadeSplashImage.sprite = null;
        Resources.UnloadAsset(asset);
        
        AppleArcadeSplashFinished = true;
    }

    /// <summary>
    /// Picks the listed aspect ratio nearest to ratio and loads the matching sprite from Resources.
    /// For ratio 1.5 the distances are about 0.28, 0.10, 0.17, 0.07 and 0.67, so the 4.3x3 sprite
    /// is chosen; ties keep the earlier entry because the comparison is strict.
    /// </summary>
    Sprite GetAASpriteForRatio(float ratio)
    {
        float[] imageRatios = { 1.7777778f, 1.6f, 1.3333334f, 1.4333334f, 2.1666667f };
        string[] imageRatiosNames = { "16x9 Landscape", "16x10 Landscape", "4x3 Landscape", "4.3x3 Landscape", "19.5x9 Landscape" };

        string closestRatio = imageRatiosNames[0];
        float closest = 99999;

        for(int i=0;i<imageRatios.Length;i++)
        {
            float difference = Mathf.Abs(ratio - imageRatios[i]);
            if(difference< closest)
            {
                closest = difference;
                closestRatio = imageRatiosNames[i];
            }
        }
        Sprite spr=Resources.Load<Sprite>("AppleArcadeSplash/" + closestRatio);
        
        Debug.Log("GetAASpriteForRatio returning " + spr.name);
        return spr;
    } 
}
