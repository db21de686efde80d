using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.scriptableobjects
{
	[CreateAssetMenu]
	public class GameFeelTweakables : ScriptableObject
	{
		public Texture DefaultCameraLUT;
		public ScaledCurve PushbackCurve;
		public ScaledCurve PushbackOnAttackedCurve;
		public ScaledCurve FocusedPushbackCurve;
		public ScaledCurve PullCurve;
		public float PromptInputDelay;
		public List<CameraShakeParams> CameraShakeParams;		
		
		public GameObject GreetingBubblePrefab;
		public float GreetingBubbleRadius = 5;


		[Header("Target Indication")]
        public GameObject TargetIndicatorPrefab;

        public AnimationCurve RegularOutlineCurve;
		public float CombatTargetHighlightDuration = 0.3f;

		/// <summary>
		/// Half-angle in degrees; 180 accepts targets in any direction.
		/// </summary>
		[Range(0, 180)]
		public int AutoTargettingAngleControllerMelee = 180; // how far controlled targetting will reach for an enemy
		[Range(0, 180)]
		public int AutoTargettingAngleControllerRanged = 90; // how far controlled targetting will reach for an enemy
		[Range(0, 180)]
		public int AutoTargettingAngleKeyboardMelee = 90; // how far controlled targetting will reach for an enemy
		[Range(0, 180)]
		public int AutoTargettingAngleKeyboardRanged = 45; // how far controlled targetting will reach for an enemy

		[Header("Vfx")]
		public GameObject deathVfx;
		
		[Header("Layers for some vfx animations")]
		public List<VFXAnimationLayer> VFXAnimationLayers;

		public float DefaultInGameCameraSize = 5.5f;
		public float SmallScreenCameraSize = 5.0f;
		
		public float IvanRangedPolarSnap = 45f;
		public float IvanBearClawPolarSnap = 60f;

		/// <summary>
		/// Only phones and tablets whose diagonal is under 6.7 inches get the smaller camera; other
		/// platforms always use the default.
		/// </summary>
		public float GetCameraSize()
		{
			bool isSmallScreen = (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) && ComputePhysicalScreenSizeInches() < 6.7f;
			if (isSmallScreen)
			{
				return SmallScreenCameraSize;
			}
			return DefaultInGameCameraSize;
		}

		/// <summary>
		/// Diagonal in pixels divided by dpi. A 1080 by 2400 screen at 400 dpi gives about 2632 /
		/// 400 = 6.6 inches.
		/// </summary>
		public static float ComputePhysicalScreenSizeInches()
		{
			// Android recommendations show a way of computing physical screen size using dpi
			// https://developer.android.com/training/multiscreen/screendensities#DetermineDensity
			// The screen diagonal can be computed from width and height of the screen by considering a triangle
			float widthSquared = Screen.width * Screen.width;
			float heightSquared = Screen.height * Screen.height;
			float screenSquared = widthSquared + heightSquared;
			float screenDiag = Mathf.Sqrt(screenSquared);
			// Screen.dpi may report 0 on some devices, which makes this value Infinity and so
			// never counts as small.
			float physicalSizeInches = screenDiag / Screen.dpi;
			Debug.Log("Screen diagonal in inches: " + physicalSizeInches);
			return physicalSizeInches;
		}
	}
	
	[System.Serializable]
	public class VFXAnimationLayer
	{
		public string ObjectName;
		public string AnimationName;
		public int Layer;
	}
}
