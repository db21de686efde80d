using UnityEngine;

public class AppleMacSleepManager : MonoBehaviour
{
    static bool sleepManagerCalled = false;

    // Use this for initialization
    void Start ()
	{
		if(Application.platform == RuntimePlatform.OSXPlayer && !sleepManagerCalled)
		{
			string appName = "Yaga";
#if !UNITY_EDITOR
			MacOSSleepManagerPlugin.Enable (appName);
#endif
			sleepManagerCalled = true;
		}
	}
}
