/*
 * A Dialogue System subtitle panel that places its bubble on screen over the speaking actor and
 * keeps it there. ShowSubtitle sets the typewriter according to text direction and runs the base
 * display. It hides the name tag for the narrator and fills the localized actor name. It then
 * chooses a camera and projects the actor's bubble origin to a screen position. LateUpdate repeats
 * that projection every frame while an origin is tracked, and HideSubtitle stops the tracking.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.ui
{
    public class SpeechBubbleSubtitlePanel : StandardUISubtitlePanel
    {
        /// <summary>
        /// Looked up on the first ShowSubtitle, including inactive children.
        /// </summary>
        private AbstractTypewriterEffect typeWriterEffect;
        private Transform trackedOrigin;
        private SpeechBubblePositioner myPositioner;
        /// <summary>
        /// Remembers which camera the tracked actor needs, so LateUpdate can reuse the choice.
        /// </summary>
        private bool trackedIsInSudiceScreen = false;
        private Transform nameTag;

        private void Awake()
        {
            myPositioner = GetComponent<SpeechBubblePositioner>();
            nameTag = transform.FindDeepChild("name_tag_root");
        }
        /// <summary>
        /// Stops a running typewriter only while the panel is open, and reports whether it did.
        /// </summary>
        public bool DoFastForward()
        {
            if (typeWriterEffect != null)
            {
                if (typeWriterEffect.isPlaying && isOpen)
                {
                    typeWriterEffect.Stop();
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Projects the world point to screen space with the main camera, maps that to the canvas
        /// rectangle, then returns the result as a world position on the canvas.
        /// </summary>
        public Vector3 worldToUISpace(Canvas parentCanvas, Vector3 worldPos)
        {
            //Convert the world for screen point so that it can be used with ScreenPointToLocalPointInRectangle function
            Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
            Vector2 movePos;

            //Convert the screenpoint to ui rectangle local point
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentCanvas.transform as RectTransform, screenPos, parentCanvas.worldCamera, out movePos);
            //Convert the local point to world point
            return parentCanvas.transform.TransformPoint(movePos);
        }

        public override void ShowSubtitle(Subtitle subtitle)
        {
            // Cleared first, so an early return below leaves LateUpdate no longer following the
            // previous speaker.
            trackedOrigin = null;
            if (typeWriterEffect == null)
            {
                typeWriterEffect = GetComponentInChildren<TextMeshProTypewriterEffect>(true);
            }
            if (typeWriterEffect != null)
            {
                // Right-to-left languages show their text without the typewriter.
                if( typeWriterEffect.enabled != !LocalizedStrings.IsRTL() )
                {
                    typeWriterEffect.enabled = !LocalizedStrings.IsRTL();
                }
            }
            Camera theCamera = Camera.main;
            base.ShowSubtitle(subtitle);
            // A case-insensitive "narrator" name hides the name tag.
            bool nameTagIsVisible = !string.Equals(subtitle.speakerInfo.Name, "narrator", System.StringComparison.OrdinalIgnoreCase);
            nameTag.gameObject.SetActive(nameTagIsVisible);
            portraitName.text = LocalizedStrings.GetString($"Actor.{subtitle.speakerInfo.nameInDatabase}.name");
            // An actor with no transform gets no placement and no tracking.
            if (subtitle.speakerInfo.transform == null)
            {
                YagaDebug.LogWarning("Dialogue System cannot find actor: " + subtitle.speakerInfo.nameInDatabase);
                return;
            }
            // Actors on the SudiceOverlay layer keep Camera.main. All others use the in-game
            // camera when Globals exists.
            trackedIsInSudiceScreen = subtitle.speakerInfo.transform.gameObject.IsInLayerMask(LayerMask.GetMask("SudiceOverlay"));
            if (Globals.Instance && !trackedIsInSudiceScreen)
            {
                theCamera = Globals.Instance.InGameCamera;
            }
            // The fallback point is 1.5 units above the actor's pivot. A speech_bubble_origin
            // child replaces it when one is found.
            Vector3 positionInCanvas = subtitle.speakerInfo.transform.position+new Vector3(0,1.5f,0);
            Transform speechBubble = subtitle.speakerInfo.transform.FindDeepChild("speech_bubble_origin");
            if (speechBubble)
            {
                trackedOrigin = speechBubble;
                positionInCanvas = speechBubble.position;
            }
            else
            {
                trackedOrigin = null;
                positionInCanvas = subtitle.speakerInfo.transform.position + new Vector3(0, 1.5f, 0);
                YagaDebug.LogWarning("Speech Bubble not found for: " + subtitle.speakerInfo.Name);
            }
            // The panel's position is set directly to the projected pixel coordinates.
            transform.position = theCamera.WorldToScreenPoint(positionInCanvas);
            if (myPositioner != null)
            {
                // The positioner is recomputed after every move.
                myPositioner.ComputePositions();
            }
        }

        public override void HideSubtitle(Subtitle subtitle)
        {
            trackedOrigin = null;
            base.HideSubtitle(subtitle);
        }
        private void LateUpdate()
        {
            // Only a found bubble origin is followed. The fallback point above the head is placed
            // once and does not move.
            if (trackedOrigin != null)
            {
                var theCamera = Camera.main;
                if (Globals.Instance && !trackedIsInSudiceScreen)
                {
                    theCamera = Globals.Instance.InGameCamera;
                }

                transform.position = theCamera.WorldToScreenPoint(trackedOrigin.position);

                if (myPositioner != null)
                {
                    myPositioner.ComputePositions();
                }
            }
        }

        void Update()
        {

        }
    }
}
