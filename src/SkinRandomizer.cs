/*
 * Picks one skin from the skins array at start and can re-apply that same skin later.
 */
using Spine.Unity;
using UnityEngine;

[RequireComponent(typeof(SkeletonAnimation))]
public class SkinRandomizer : MonoBehaviour
{
	public string[] skins;

	SkeletonAnimation skeleton;

	string savedSkin;

	void Start ()
	{
		skeleton = GetComponent<SkeletonAnimation>();

		// Integer Random.Range excludes the maximum, so three skins give an index from 0 to 2.
		int index = Random.Range(0, skins.Length);

		savedSkin = skins[index];

		skeleton.skeleton.SetSkin(savedSkin);
	}

	public void ReapplySkin()
	{
		if (!skeleton)
			skeleton = GetComponent<SkeletonAnimation>();

		skeleton.skeleton.SetSkin(savedSkin);
	}
}
