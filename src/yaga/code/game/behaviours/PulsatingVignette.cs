/*
 * Sets the camera vignette's intensity each update from a time curve scaled by missing willpower,
 * so the effect grows as willpower drops. Showing or hiding the Ivan UI restarts the curve from
 * zero. A death event on this entity stops the updates and leaves the last intensity in place.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using yaga.code.engine;
using yaga.code.game.components;
using yaga.code.game.components.runtimestats;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
	internal class PulsatingVignette : YagaBehaviour
	{
		#region InspectorProperties

		public AnimationCurve PulsatingCurve;
		public float MinIntensity = .036f;
        #endregion

        bool pulsatingAllowed;
		CharacterStats charStats;
		VignetteAndChromaticAberration vignette;
		const string UniqueIdentifier = "Pulsating Vignette";
		float totalTime;
		
		public override void GetReferences()
		{
			base.GetReferences();
			charStats = GetComponent<CharacterStats>();
			var camera = Globals.Instance.InGameCamera;
			vignette = camera.GetComponent<VignetteAndChromaticAberration>();
			totalTime = 0;
			pulsatingAllowed = true;
		}
		public override void OnUpdate()
		{
			base.OnUpdate();
			Globals.Instance.Events.ProcessPersistentEvents(GameplayEvents.ShowIvanUI, UniqueIdentifier, OnShowIvanUI);
			Globals.Instance.Events.ProcessPersistentEvents(GameplayEvents.HideIvanUI, UniqueIdentifier, OnHideIvanUI);

            if (pulsatingAllowed)
                Pulsate();
                
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
	        base.OnSelfEvent(eventId, eventArgs);
	        if (eventId == GameplayEvents.NPCDeath)
	        {
                pulsatingAllowed = false;
            }
        }

        void OnShowIvanUI(YagaEventArgs eventArgs) {
			totalTime = 0;
		}
		void OnHideIvanUI(YagaEventArgs eventArgs) {
			totalTime = 0;
		}
		/// <summary>
		/// With WillpowerRatio 0.75 the weight is 0.25, so a curve value of 0.4 gives 0.4 * 0.25 +
		/// 0.036 = 0.136. At full willpower the intensity stays at MinIntensity whatever the curve
		/// returns.
		/// </summary>
		void Pulsate()
		{
			float willPowerPercent = 1 - charStats.WillpowerRatio;

			// Accumulates the entity's elapsed game time from YagaTime rather than real time. Past
			// the curve's last key, Evaluate follows the curve's wrap mode.
			totalTime += YagaTime.GetElapsedGameTime(entity);
			float curveValue = PulsatingCurve.Evaluate(totalTime);

			float intensityFixed = curveValue * willPowerPercent + MinIntensity;
			vignette.intensity = intensityFixed;
		}
	}
}
