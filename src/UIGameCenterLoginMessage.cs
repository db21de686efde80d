/*
 * Shows a login message. If more than 20 seconds of real time pass after the object is enabled, it
 * switches to a longer-wait message.
 */
using TMPro;
using UnityEngine;

public class UIGameCenterLoginMessage : MonoBehaviour
{
	private const float MESSAGE_CHANGE_TIME_S = 20f;

	[SerializeField]
	private TextMeshProUGUI message;

	private float startTimeS;

	private bool firstMessage = true;

	private void OnEnable()
	{
		// Real time is used so that a paused or rescaled timeScale still counts toward the switch.
		startTimeS = Time.realtimeSinceStartup;
		firstMessage = true;
		message.text = "Logging in to Game Center...";
	}

	private void Update()
	{
		if (firstMessage && Time.realtimeSinceStartup - startTimeS > 20f)
		{
			firstMessage = false;
			message.text = "Logging in to Game Center (this may take several minutes...)";
		}
	}
}
