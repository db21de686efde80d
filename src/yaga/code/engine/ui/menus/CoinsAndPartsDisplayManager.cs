/*
 * Shows the player's coin and body-part counts on a canvas, rolls the shown numbers toward the
 * real ones, and fades the panel in and out. Each frame, Update enables the canvas only while the
 * Ivan UI is on screen, UI is not hidden in settings and the current map allows the display. It
 * then polls the bus for show, hide, reset and coins-and-parts events, steps the shown counts, and
 * runs the auto-hide timer. The handlers, the counter step and the timer all share
 * currentBodyParts, currentCoins and hideCanvasTimelapse. Alpha changes go through the FadeTo
 * coroutine on DisplayCanvasGroup.
 */
using System;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.engine.ui.menus;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.engine.ui.menus
{
    public class CoinsAndPartsDisplayManager : MonoBehaviour
    {
        public Canvas Canvas;
        public TextMeshProUGUI NrBodyPartsText;
        public TextMeshProUGUI NrCoinsText;
        public CanvasGroup DisplayCanvasGroup;
        /// <summary>
        /// Seconds the panel stays up once counts settle. Start copies it to initialDisplayDuration
        /// because OnHideIvanUI sets it to 0 and later paths restore it.
        /// </summary>
        public float DisplayDuration = 2f; 

        private const string UniqueName = "CoinsAndPartsDisplayManager";

        /// <summary>
        /// Seconds gathered since the last counter step; UpdateUI steps once this passes 0.03.
        /// </summary>
        private float updateCounterTimelapse;
        private int currentBodyParts;
        private int currentCoins;
        /// <summary>
        /// While true, HideAfterDelayIfNeeded never fades the panel out.
        /// </summary>
        private bool explicitlyPresented;
        private bool IvanUIIsOnScreen;
        private bool isDuringAnimation;
        /// <summary>
        /// UpdateUI resets this to 0 whenever a count moves, so the hide countdown only runs once
        /// the numbers settle.
        /// </summary>
        private float hideCanvasTimelapse;
        private float initialDisplayDuration;
        
        YagaBusSystem.FrameEventCallback OnHideIvanUI_cb;
        YagaBusSystem.FrameEventCallback OnShowIvanUI_cb;
        YagaBusSystem.FrameEventCallback OnResetCoinsDisplay_cb;
        YagaBusSystem.FrameEventCallback HandleCoinsAndBodyPartsUIEvent_cb;

        void Start()
        {
            initialDisplayDuration = DisplayDuration;
            OnHideIvanUI_cb = new YagaBusSystem.FrameEventCallback(OnHideIvanUI);        
            OnShowIvanUI_cb = new YagaBusSystem.FrameEventCallback(OnShowIvanUI);
            OnResetCoinsDisplay_cb = new YagaBusSystem.FrameEventCallback(OnResetCoinsDisplay);
            HandleCoinsAndBodyPartsUIEvent_cb = new YagaBusSystem.FrameEventCallback(HandleCoinsAndBodyPartsUIEvent);
        }

        void Update()
        {
            // A null CurrentMapData disables the canvas, and the null check comes before the
            // CoinsAndPartsDisplay read.
            bool isUiEnabled = IvanUIIsOnScreen && !YagaGame.MetaData.Settings.IsUIHidden && YagaGame.CurrentGame.MapTransition.CurrentMapData != null && YagaGame.CurrentGame.MapTransition.CurrentMapData.CoinsAndPartsDisplay;
            if(Canvas.enabled != isUiEnabled)
            {
                Canvas.enabled = isUiEnabled;
            }
            
            Globals.Instance.Events.ProcessPersistentEvents(EngineEvents.ShowIvanUI, UniqueName, OnShowIvanUI_cb);
            Globals.Instance.Events.ProcessPersistentEvents(EngineEvents.HideIvanUI, UniqueName, OnHideIvanUI_cb);
            Globals.Instance.Events.ProcessPersistentEvents(EngineEvents.ResetCoinContainer, UniqueName, OnResetCoinsDisplay_cb);
            Globals.Instance.Events.ProcessPersistentEvents(EngineEvents.UI_CoinsAndBodyParts, UniqueName, HandleCoinsAndBodyPartsUIEvent_cb);
            
            // While the UI is on screen and a shown count differs from the player's value, a fade
            // to full alpha is started, and this happens on each such frame.
            if((IvanUIIsOnScreen && currentBodyParts != YagaGame.CurrentGame.Player.NrOfBodyParts) || (IvanUIIsOnScreen && currentCoins != YagaGame.CurrentGame.Player.NrOfCoins))
            {
                StartCoroutine(FadeTo(1, 0.2f));
            }
            // The counter step runs before the hide timer, so a moving count resets
            // hideCanvasTimelapse before the timer can reach DisplayDuration.
            UpdateUI();
            HideAfterDelayIfNeeded();
        }

        private void OnShowIvanUI(YagaEventArgs eventArgs)
        {
            // Only loaded map data that disables the display blocks the show. With no map data the
            // flags are still set, though Update keeps the canvas off.
            if(YagaGame.CurrentGame.MapTransition.CurrentMapData != null && !YagaGame.CurrentGame.MapTransition.CurrentMapData.CoinsAndPartsDisplay)
            {
                return;
            }
            IvanUIIsOnScreen = true;
            explicitlyPresented = false;
            DisplayDuration = initialDisplayDuration;
            hideCanvasTimelapse = 0;
            // Counts jump straight to the player's values on show, so the panel does not roll up
            // from stale numbers.
            ForceRefreshValues();
            StartCoroutine(FadeTo(1, 0.2f));
        }

        private void OnHideIvanUI(YagaEventArgs eventArgs)
        {
            explicitlyPresented = false;
            IvanUIIsOnScreen = false;
            // A zero DisplayDuration makes HideAfterDelayIfNeeded return early until OnShowIvanUI
            // restores it.
            DisplayDuration = 0;
            hideCanvasTimelapse = 0;
            StartCoroutine(FadeTo(0, 0.2f));
        }

        private void ForceRefreshValues()
        {
            currentBodyParts = YagaGame.CurrentGame.Player.NrOfBodyParts;
            currentCoins = YagaGame.CurrentGame.Player.NrOfCoins;
            
            NrBodyPartsText.text = Convert.ToString(currentBodyParts);
            NrCoinsText.text = Convert.ToString(currentCoins);
        }

        private bool IsUpdatingCounts()
        {
            return currentBodyParts != YagaGame.CurrentGame.Player.NrOfBodyParts || currentCoins != YagaGame.CurrentGame.Player.NrOfCoins;
        }

        private void OnResetCoinsDisplay(YagaEventArgs eventArgs)
        {
            // Zeroes only the shown counts. Later UpdateUI steps roll them back up, for example
            // from 0 to 40 coins by 10, 7, 5, 4 and so on.
            currentBodyParts = 0;
            currentCoins = 0;
        }

        private void HandleCoinsAndBodyPartsUIEvent(YagaEventArgs eventArgs)
        {
            // Args of another type, or none, count as a visible, non-explicit request.
            CoinsAndBodyPartsUIEventArgs args = eventArgs as CoinsAndBodyPartsUIEventArgs;

            bool requestDisplay = true;
            explicitlyPresented = false;
            if(args != null)
            {
                requestDisplay = args.Visible;
                explicitlyPresented = args.Explicit;
            }
            // A hide request is dropped while counts are still rolling, so the hide timer takes
            // over once they settle.
            if(!requestDisplay && IsUpdatingCounts())
            {
                explicitlyPresented = false;
                return;
            }

            currentBodyParts = YagaGame.CurrentGame.Player.NrOfBodyParts;
            currentCoins = YagaGame.CurrentGame.Player.NrOfCoins;
            NrBodyPartsText.text = Convert.ToString(currentBodyParts);
            NrCoinsText.text = Convert.ToString(currentCoins);

            float fadeValue = !requestDisplay ? 0 : 1;
            StartCoroutine(FadeTo(fadeValue, 0.2f));
        }

        private void UpdateUI()
        {
            if(Canvas.isActiveAndEnabled && !isDuringAnimation)
            {
                if(updateCounterTimelapse > 0.03)
                {
                    if(currentBodyParts < YagaGame.CurrentGame.Player.NrOfBodyParts)
                    {
                        hideCanvasTimelapse = 0;
                        int diff = YagaGame.CurrentGame.Player.NrOfBodyParts - currentBodyParts;
                        // Each step covers a quarter of the gap, at least 1, and never passes the
                        // target. With 10 to go it moves 2, and with 3 to go it moves 1.
                        currentBodyParts += Math.Max(diff / 4, 1);
                    }
                    else if(currentBodyParts > YagaGame.CurrentGame.Player.NrOfBodyParts)
                    {
                        hideCanvasTimelapse = 0;
                        int diff = currentBodyParts - YagaGame.CurrentGame.Player.NrOfBodyParts;
                        currentBodyParts -= Math.Max(diff / 4, 1);
                    }
                    if(currentCoins < YagaGame.CurrentGame.Player.NrOfCoins)
                    {
                        hideCanvasTimelapse = 0;
                        int diff = YagaGame.CurrentGame.Player.NrOfCoins - currentCoins;
                        currentCoins += Math.Max(diff / 4, 1);
                    }
                    else if(currentCoins > YagaGame.CurrentGame.Player.NrOfCoins)
                    {
                        hideCanvasTimelapse = 0;
                        int diff = currentCoins - YagaGame.CurrentGame.Player.NrOfCoins;
                        currentCoins -= Math.Max(diff / 4, 1);
                    }
                    NrCoinsText.text = Convert.ToString(currentCoins);
                    NrBodyPartsText.text = Convert.ToString(currentBodyParts);

                    // The timer resets only after a step, so steps come about every 0.03 s of
                    // YagaTime, at most one per frame.
                    updateCounterTimelapse = 0;
                }
                else
                {
                    updateCounterTimelapse += YagaTime.GetElapsedTime();
                }
            }
        }

        private void HideAfterDelayIfNeeded()
        {
            // The timer stays idle while the panel is explicitly presented, its canvas object is
            // inactive, a fade is flagged, or DisplayDuration is 0.
            if(explicitlyPresented || !Canvas.gameObject.activeInHierarchy || isDuringAnimation || DisplayDuration == 0)
            {
                return;
            }

            if(hideCanvasTimelapse < DisplayDuration)
            {
                hideCanvasTimelapse += YagaTime.GetElapsedTime();
            }
            else
            {
                // The duration and timer are reset before the fade-out, so the next show starts a
                // full countdown.
                DisplayDuration = initialDisplayDuration;
                hideCanvasTimelapse = 0;
                StartCoroutine(FadeTo(0, 0.2f));
            }
        }

        private IEnumerator FadeTo(float aValue, float aTime)
        {
            float alpha = DisplayCanvasGroup.alpha;
            // t grows by elapsed time divided by aTime, so a 0.2 s fade takes about 0.2 s. The
            // lerp runs from the alpha read at start, and the loop exits before t reaches 1, so
            // the last value set can fall just short of aValue.
            for(float t = 0.0f; t < 1f; t += YagaTime.GetElapsedTime() / aTime)
            {
                float newAlpha = Mathf.Lerp(alpha, aValue, t);
                DisplayCanvasGroup.alpha = newAlpha;
                yield return null;
            }
            isDuringAnimation = false;
        }
    }
}
