/*
 * Shows the player's coin count on a canvas that fades in and out, and counts the displayed number
 * toward the real total over several steps. Each Update first keeps the canvas on only while the
 * Ivan UI flag is set and the UI isn't hidden by settings. It then drains three persistent event
 * queues and advances the counter and the hide timer. The Ivan UI events set the flag and fade,
 * and the CoinsAndBodyPartsUI event shows or hides the count, optionally pinning it. FadeTo is the
 * only code that changes the alpha, and it leaves the canvas inactive after fading to zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using yaga.code.engine.systems;
using yaga.code.game.ui;
using yaga.code.game.utils;

namespace yaga.code.engine.ui.menus
{
    public class CoinCountDisplayManager : MonoBehaviour
    {
        /// <summary>
        /// Identifies this manager in every ProcessPersistentEvents call below.
        /// </summary>
        private const string UniqueName = "coin_ui_manager";
        
        public Canvas Canvas;
        public Text NrCoinsText;
        public CanvasGroup CoinDisplayCanvasGroup;
        public float DisplayDuration = 2.0f;
        
        private float updateCounterTimelapse = 0.0f;
        private int currentCoins;
        private bool explicitlyPresented;

        private bool IvanUIIsOnScreen;
        private bool isDuringAnimation;

        private float hideCanvasTimelapse;
        private float initialDisplayDuration;
        
        // Callbacks for fast access
        private YagaBusSystem.FrameEventCallback OnHideIvanUI_cb;
        private YagaBusSystem.FrameEventCallback OnShowIvanUI_cb;
        private YagaBusSystem.FrameEventCallback HandleCoinsUiEvent_cb;

        private void Start()
        {
            // Method groups are turned into delegates once here, so Update passes the same
            // instances each frame instead of allocating new ones.
            OnHideIvanUI_cb = OnHideIvanUI;
            OnShowIvanUI_cb = OnShowIvanUI;
            HandleCoinsUiEvent_cb = HandleCoinsUiEvent;
            
            // Kept so each reset of DisplayDuration restores the inspector value.
            initialDisplayDuration = DisplayDuration;

            Canvas.renderMode = RenderMode.ScreenSpaceCamera;
            Canvas.worldCamera = Globals.Instance.UICamera;
            Canvas.sortingLayerName = "UI";
        }

        private void Update()
        {
            // Ensure that the UI is displayed or not on Ivan's demand and if the player wants
            bool shouldBeActive = IvanUIIsOnScreen && !YagaGame.MetaData.Settings.IsUIHidden;

            // This runs every frame, so while the flag is false or the UI is hidden the canvas
            // stays off, whatever FadeTo last set.
            Canvas.gameObject.SetActive(shouldBeActive);

            Globals.Instance.Events.ProcessPersistentEvents(
                YagaEvents.ShowIvanUI, 
                UniqueName,
                OnShowIvanUI_cb);
            
            Globals.Instance.Events.ProcessPersistentEvents(
                YagaEvents.HideIvanUI, 
                UniqueName,
                OnHideIvanUI_cb);
            
            Globals.Instance.Events.ProcessPersistentEvents(
                YagaEvents.CoinsAndBodyPartsUI, 
                UniqueName,
                HandleCoinsUiEvent_cb);

            // While the shown number lags the real total, a fade-in starts on every frame until
            // the two match.
            if (IvanUIIsOnScreen && currentCoins != YagaGame.CurrentGame.Player.NrOfCoins)
            {
                StartCoroutine(FadeTo(1, 0.2f));
            }
            
            UpdateCoinsUI();
            HideAfterDelayIfNeeded();
        }

        private void OnShowIvanUI(YagaEventArgs eventArgs)
        {
            IvanUIIsOnScreen = true;
            explicitlyPresented = false;
            DisplayDuration = initialDisplayDuration;
            hideCanvasTimelapse = 0;
            
            StartCoroutine(FadeTo(1, 0.2f));
        }

        private void OnHideIvanUI(YagaEventArgs eventArgs)
        {
            explicitlyPresented = false;
            IvanUIIsOnScreen = false;
            DisplayDuration = initialDisplayDuration;
            hideCanvasTimelapse = 0;
            
            StartCoroutine(FadeTo(0, 0.2f));
        }

        private bool IsUpdatingCoins()
        {
            return currentCoins != YagaGame.CurrentGame.Player.NrOfCoins;
        }

        private void HandleCoinsUiEvent(YagaEventArgs eventArgs)
        {
            // Args of another type or null fall back to defaults: visible and not pinned.
            CoinsAndBodyPartsUIEventArgs castEventArgs = eventArgs as CoinsAndBodyPartsUIEventArgs;
            bool visible = true;
            explicitlyPresented = false;
            
            if (castEventArgs != null)
            {
                visible = castEventArgs.Visible;
                explicitlyPresented = castEventArgs.Explicit;
            }

            // in the middle of a update to increment counter
            if (!visible && IsUpdatingCoins())
            {
                // A hide request during counting is ignored. Clearing explicitlyPresented lets
                // HideAfterDelayIfNeeded fade the count out once the delay passes.
                explicitlyPresented = false;
                return;
            }

            // Snaps the display to the real total and skips the counting animation.
            currentCoins = YagaGame.CurrentGame.Player.NrOfCoins;
            NrCoinsText.text = Convert.ToString(currentCoins);

            float newAlpha = !visible ? 0.0f : 1.0f;

            StartCoroutine(FadeTo(newAlpha, 0.2f));
        }

        private void UpdateCoinsUI()
        {
            // The counter advances only while the canvas is shown.
            if (Canvas.isActiveAndEnabled && !isDuringAnimation)
            {
                // paint on the screen the current value
                if (updateCounterTimelapse > 0.03)
                {
                    if (currentCoins < YagaGame.CurrentGame.Player.NrOfCoins)
                    {
                        // Resetting the hide timer keeps the count on screen while it is still
                        // changing.
                        hideCanvasTimelapse = 0;
                        
                        // move towards the current value fast (when we pick many coins)
                        int speedUpValue = (YagaGame.CurrentGame.Player.NrOfCoins - currentCoins) / 2;
                        currentCoins += Math.Max(speedUpValue, 1);
                    }
                    else if (currentCoins > YagaGame.CurrentGame.Player.NrOfCoins)
                    {
                        hideCanvasTimelapse = 0;
                        
                        // move towards the new one
                        currentCoins -= 1;
                    }

                    NrCoinsText.text = Convert.ToString(currentCoins);
            
                    updateCounterTimelapse = 0;
                }
                else
                {
                    updateCounterTimelapse += YagaTime.GetElapsedTime();
                }   
            }
        }

        /// <summary>
        /// Hides the count after DisplayDuration seconds have passed with no change. The counter
        /// resets the timer whenever it moves.
        /// </summary>
        private void HideAfterDelayIfNeeded()
        {
            // do not set the Canvas inactive when on explicit presented,
            // when the UI is already inactive, during an animation
            // or when there is no display duration
            if (explicitlyPresented 
                || !Canvas.gameObject.activeInHierarchy
                || isDuringAnimation
                || DisplayDuration == 0)
            {
                return;
            }
            
            if (hideCanvasTimelapse < DisplayDuration)
            {
                hideCanvasTimelapse += YagaTime.GetElapsedTime();
            }
            else
            {
                // Restores the duration and clears the timer so the next display starts a full
                // wait.
                DisplayDuration = initialDisplayDuration;
                hideCanvasTimelapse = 0;

                StartCoroutine(FadeTo(0, 0.2f));
            }
        }

        private IEnumerator FadeTo(float aValue, float aTime)
        {
            // Turned on first so the fade is visible even when the canvas was off.
            Canvas.gameObject.SetActive(true);

            // The start alpha is captured once, so the lerp runs linearly from it to aValue over
            // about aTime seconds.
            float alpha = CoinDisplayCanvasGroup.alpha;
            for (float t = 0.0f; t < 1.0f; t += YagaTime.GetElapsedTime() / aTime)
            {
                float newAlpha = Mathf.Lerp(alpha, aValue, t);
                CoinDisplayCanvasGroup.alpha = newAlpha;
                yield return null;
            }

            isDuringAnimation = false;
            
            // do that instead of enabled = false, because when the script is disabled the coroutine is interrupted
            Canvas.gameObject.SetActive(aValue != 0);
        }
    }
}
