using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/**
	Used in the NintendoSwitch container scene to fade out the
	video player as it is not a subject of the canvas group
	attached to the main container
*/
public class NintendoSwitchVideoCopyAlphaFromCanvas : MonoBehaviour {

	public CanvasGroup canvasGroup;
	public RawImage switchVideoSurface;

	/// <summary>
	/// Copies the group alpha into the video material every frame, since the group does not fade
	/// it.
	/// </summary>
	void Update () {

		if (canvasGroup==null) {
			return;
		}

		// White keeps the video colours and only the alpha varies.
		switchVideoSurface.material.SetColor("_Color", new Color(1,1,1,canvasGroup.alpha));
		
	}


}
