/*
 * Briefly shows the charm stack canvas whenever the dominant personality changes or a new player
 * spawns, then fades it out. Each Update handles three event queues and runs the countdown.
 * PresentCharmStack activates the canvas, sets the timer to DisplayDuration, clears the stack's
 * children and starts a 0.2 s fade-in. When the timer drops below zero, a 0.2 s fade-out starts. A
 * reputation change only clears the children and resets xOffset.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.scriptableobjects;
using yaga.code.game.user_data.states;
using yaga.code.game.utils;

namespace yaga.code.game.ui
{
    public class UICharmsStackController : MonoBehaviour
    {
        private const string UniqueName = "charm_stack";
        public Canvas Canvas;
        public RectTransform RootRectTransform;
        public float DisplayDuration = 2;
        public CanvasGroup CharmDisplayCanvasGroup;
        float xOffset = 0f;
        private float timelapse;
        /// <summary>
        /// The callbacks are built once in Start, so Update does not create new delegates every
        /// frame.
        /// </summary>
        private YagaBusSystem.FrameEventCallback RefreshCharmUI_cb;
        private YagaBusSystem.FrameEventCallback PresentCharmStack_cb;
        private YagaBusSystem.FrameEventCallback OnNewPlayerSpawned_cb;

        // Start is called before the first frame update
        void Start()
        {
            RefreshCharmUI_cb = new YagaBusSystem.FrameEventCallback(RefreshCharmUI);
            PresentCharmStack_cb = new YagaBusSystem.FrameEventCallback(PresentCharmStack);
            OnNewPlayerSpawned_cb = new YagaBusSystem.FrameEventCallback(OnNewPlayerSpawned);
            // The canvas is drawn by the UI camera in camera space.
            Canvas.renderMode = RenderMode.ScreenSpaceCamera;
            Canvas.worldCamera = Globals.Instance.UICamera;
        }

        // Update is called once per frame
        void Update()
        {
            Globals.Instance.Events.ProcessPersistentEvents(GameEventsProcessor.EventIdToId(GameEvents.PlayerReputationChanged), UniqueName, RefreshCharmUI_cb);
            Globals.Instance.Events.ProcessPersistentEvents(GameEventsProcessor.EventIdToId(GameEvents.DominatePersonalityChanged), UniqueName, PresentCharmStack_cb);
            Globals.Instance.Events.ProcessPersistentEvents(GameEventsProcessor.EventIdToId(GameEvents.NewPlayerSpawned), UniqueName, OnNewPlayerSpawned_cb);
            UpdateCharmsUI();
        }

        private void RefreshCharmUI(YagaEventArgs eventArgs)
        {
            // Destroy is deferred until the end of the frame, so iterating the transform while
            // destroying its children is allowed. The children stay visible for the rest of this
            // frame.
            foreach (RectTransform child in RootRectTransform)
            {
                Destroy(child.gameObject);
            }
            xOffset = 0;
        }

        private void OnNewPlayerSpawned(YagaEventArgs eventArgs)
        {
            PresentCharmStack(null);
        }

        private void UpdateCharmsUI()
        {
            if (Canvas.isActiveAndEnabled)
            {
                // The countdown only runs while the canvas is active, and the fade-out fires once,
                // on the frame the timer drops below zero. With DisplayDuration 2, that happens
                // after about two seconds of YagaTime.
                if (timelapse > 0)
                {
                    timelapse -= YagaTime.GetElapsedTime();
                    if(timelapse < 0)
                    {
                        StartCoroutine(FadeTo(0f, 0.2f));
                    }
                }
            }

        }
        private void PresentCharmStack(YagaEventArgs eventArgs)
        {
            Canvas.gameObject.SetActive(true);
            timelapse = DisplayDuration;
            // Clears the stack's children and resets xOffset before the fade-in starts.
            RefreshCharmUI(null);
            StartCoroutine(FadeTo(1f, 0.2f));

        }

        private IEnumerator FadeTo(float aValue, float aTime)
        {
            Canvas.gameObject.SetActive(true);
            float alpha = CharmDisplayCanvasGroup.alpha;
            // t advances by the elapsed time divided by aTime. At 60 fps, a 0.2 s fade takes about
            // 12 frames. The lerp runs from the alpha captured at the start.
            for (float t = 0.0f; t < 1.0f; t += YagaTime.GetElapsedTime() / aTime)
            {
                float newAlpha = Mathf.Lerp(alpha, aValue, t);
                CharmDisplayCanvasGroup.alpha = newAlpha;
 
                yield return null;
            }
            // After a fade to 0, the canvas is deactivated; any other target leaves it active.
            Canvas.gameObject.SetActive(!(aValue == 0f));
        }
    }
}
