/*
 * Shows the player's body-part count in a world-space canvas that is active only while the Ivan UI
 * is on screen and the UI is not hidden by settings. Each Update polls three persistent bus events
 * under UniqueName, counts the shown number toward the player's real count, and then fades the
 * counter out once DisplayDuration seconds have passed. Show/hide events and count changes restart
 * that countdown by zeroing hideCanvasTimelapse. Fades run as FadeTo coroutines on the CanvasGroup
 * alpha. Start must run before Update, because it builds the callbacks that Update passes to the
 * bus.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine.systems;
using yaga.code.game;
using yaga.code.game.utils;

namespace yaga.code.engine.ui.menus
{
    public class BodyPartsDisplayManager : MonoBehaviour
    {
        public Canvas Canvas;
        public Text NrBodyPartsText;
        public CanvasGroup BodyPartsDisplayCanvasGroup;
        /// <summary>
        /// Seconds the counter stays visible before it fades out. initialDisplayDuration keeps the
        /// starting value so that it can be restored.
        /// </summary>
        public float DisplayDuration = 2f;
        
        /// <summary>
        /// Time since the last counting step; a step happens once this passes 0.03 seconds.
        /// </summary>
        private float updateCounterTimelapse;
        /// <summary>
        /// The number now shown, which can lag behind the player's real count while the counter
        /// animates toward it.
        /// </summary>
        private int currentBodyParts;
        /// <summary>
        /// True while an event asked for the counter explicitly; it blocks the automatic hide.
        /// </summary>
        private bool explicitlyPresented;
        private bool IvanUIIsOnScreen;

		private const string UniqueName = "body_parts_ui_manager";

        private float hideCanvasTimelapse;
        private float initialDisplayDuration;
        private bool isDuringAnimation;

        private YagaBusSystem.FrameEventCallback OnHideIvanUI_cb;
        private YagaBusSystem.FrameEventCallback OnShowIvanUI_cb;
        private YagaBusSystem.FrameEventCallback HandleBodyPartsUIEvent_cb;
        
        void Start()
        {
            initialDisplayDuration = DisplayDuration;
            Canvas.renderMode = RenderMode.WorldSpace;
            Canvas.worldCamera = Globals.Instance.UICamera;
            Canvas.sortingLayerName = "UI";
			OnHideIvanUI_cb = new YagaBusSystem.FrameEventCallback(this.OnHideIvanUI);
			OnShowIvanUI_cb = new YagaBusSystem.FrameEventCallback(this.OnShowIvanUI);
			HandleBodyPartsUIEvent_cb = new YagaBusSystem.FrameEventCallback(this.HandleBodyPartsUIEvent);
        }

        void Update()
        {
            bool shouldBeActive = IvanUIIsOnScreen && !YagaGame.MetaData.Settings.IsUIHidden;
            Canvas.gameObject.SetActive(shouldBeActive);

			Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.ShowIvanUI, UniqueName, OnShowIvanUI_cb);
			Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.HideIvanUI, UniqueName, OnHideIvanUI_cb);
			Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.CoinsAndBodyPartsUI, UniqueName, HandleBodyPartsUIEvent_cb);
            
            // While the shown count lags the real one, a fade to full opacity is started each
            // frame, so the counter stays visible during the count.
            if (IvanUIIsOnScreen && currentBodyParts != YagaGame.CurrentGame.Player.NrOfBodyParts)
            {
                StartCoroutine(FadeTo(1f, 0.2f));
            }
            
            UpdateBodyPartsUI();
        
            HideAfterDelayIfNeeded();
        }
        
        //Used to show only, hiding will be automatic after a delay
        void OnShowIvanUI(YagaEventArgs eventArgs)
        {
            IvanUIIsOnScreen = true;
            // Clearing these lets the automatic hide run again, with a fresh full DisplayDuration
            // countdown.
            explicitlyPresented = false;
            DisplayDuration = initialDisplayDuration;
            hideCanvasTimelapse = 0;
            StartCoroutine(FadeTo(1f, 0.2f));
        }

        void OnHideIvanUI(YagaEventArgs eventArgs)
        {
            explicitlyPresented = false;
            IvanUIIsOnScreen = false;
            DisplayDuration = initialDisplayDuration;
            hideCanvasTimelapse = 0;
            StartCoroutine(FadeTo(0f, 0.2f));
        }

        bool IsUpdatingBodyParts()
        {
            return !(currentBodyParts == YagaGame.CurrentGame.Player.NrOfBodyParts);
        }
        
        void HandleBodyPartsUIEvent(YagaEventArgs eventArgs)
        {
            CoinsAndBodyPartsUIEventArgs args = eventArgs as CoinsAndBodyPartsUIEventArgs;
            
            bool shouldBeVisible = true;
            explicitlyPresented = false;
            // With no typed args the event means show, not explicit.
            if (args != null) 
            {
                shouldBeVisible = args.Visible;
                explicitlyPresented = args.Explicit;
            }
    
            // A hide request that arrives while the counter is still counting is dropped, so the
            // count can finish on screen.
            if (!shouldBeVisible && IsUpdatingBodyParts())
            {
                explicitlyPresented= false;
                return;
            }

            // Showing snaps the counter straight to the real value and skips the stepwise count.
            currentBodyParts = YagaGame.CurrentGame.Player.NrOfBodyParts;
            NrBodyPartsText.text = Convert.ToString(currentBodyParts);
            float newAlpha = (shouldBeVisible == false) ? 0f : 1f;
    
            StartCoroutine(FadeTo(newAlpha, 0.2f));
        }
        
        void UpdateBodyPartsUI()
        {
            if (Canvas.isActiveAndEnabled && !isDuringAnimation)
            {
                if (updateCounterTimelapse > 0.03)
                {
                    if (currentBodyParts < YagaGame.CurrentGame.Player.NrOfBodyParts)
                    {
                        //Whenever we need to start another animation, we need to revert the body parts display timer back (including ivan collectable)
                        hideCanvasTimelapse = 0;
                        
                        // Counting up moves half the remaining gap per step, at least 1. Example:
                        // from 25 toward 30 it goes 25 → 27 → 28 → 29 → 30, because 5/2=2, 3/2=1,
                        // 2/2=1 and 1/2=0, which is raised to 1.
                        int difference = (YagaGame.CurrentGame.Player.NrOfBodyParts - currentBodyParts)/2;
                        currentBodyParts += Math.Max(difference, 1);

                    }
                    else if (currentBodyParts > YagaGame.CurrentGame.Player.NrOfBodyParts)
                    {
                        //Whenever we need to start another animation, we need to revert the body parts display timer back (including ivan collectable)
                        hideCanvasTimelapse = 0;
                        // Counting down always moves 1 per step.
                        currentBodyParts -= 1;
                    }

                    NrBodyPartsText.text = Convert.ToString(currentBodyParts);

                    updateCounterTimelapse = 0;
                }
                else
                {
                    updateCounterTimelapse += YagaTime.GetElapsedTime();
                }
            }
        }
        
        void HideAfterDelayIfNeeded()
        {
            // A DisplayDuration of 0 turns off auto-hide.
            if (explicitlyPresented || Canvas.gameObject.activeInHierarchy == false || isDuringAnimation || DisplayDuration == 0)
            {
                return; //don't hide if is not active
            }

            if(hideCanvasTimelapse < DisplayDuration)
            {
                hideCanvasTimelapse += YagaTime.GetElapsedTime();
            }
            else
            {
                // Restores the starting duration and resets the countdown for the next time the
                // counter is shown.
                DisplayDuration = initialDisplayDuration;
                hideCanvasTimelapse = 0;
                

                StartCoroutine(FadeTo(0f, 0.2f));
            }
        }
        
        IEnumerator FadeTo(float aValue, float aTime)
        {
            Canvas.gameObject.SetActive(true);
            
            float alpha = BodyPartsDisplayCanvasGroup.alpha;
        
            // t goes from 0 toward 1 by each frame's elapsed time divided by aTime. With aTime 0.2
            // and frames of 0.016 s, t grows by 0.08 per frame, so the fade takes about 13 frames.
            for (float t = 0.0f; t < 1.0f; t += YagaTime.GetElapsedTime() / aTime)
            {
                float newAlpha = Mathf.Lerp(alpha, aValue, t);
                BodyPartsDisplayCanvasGroup.alpha = newAlpha;
                yield return null;
            }

            isDuringAnimation = false;
            // A fade to zero ends with the canvas deactivated; any other target leaves it active.
            Canvas.gameObject.SetActive(aValue != 0);
        }
    }
}
