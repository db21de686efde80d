/*
 * An in-world button prompt that scales a child canvas in and out with tweens and forwards input
 * to the ControllerAwarePrompt found among its children. Awake caches the children; Show binds a
 * player controller and pops the canvas in; Hide shrinks it away. Every frame its alpha follows
 * the global hide-UI setting.
 */
using yaga.code.game.behaviours;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace yaga.code.game.ui
{
    public class ButtonPrompt : MonoBehaviour
    {
        private Localize            localizeElement;
        private Text                textElement;
        private RectTransform       canvasTransform;
        private CanvasGroup         canvasGroup;

        [HideInInspector]
        public ControllerAwarePrompt ControllerAwarePrompt;

        /// <summary>
        /// Write-only: a Localize component takes the value as a localization term, and only
        /// without one is it written as plain text.
        /// </summary>
        [HideInInspector]
        public string TextKey
        {
            set
            {
                if (localizeElement != null)
                {
                    localizeElement.Term = value;
                }
                else if (textElement != null)
                {
                    textElement.text = value;
                }
            }
        }

        public void Awake()
        {
            // Requires a direct child named "canvas" with a RectTransform; the CanvasGroup and the
            // prompt are looked up from there.
            canvasTransform = transform.Find("canvas").GetComponent<RectTransform>();
            canvasGroup = canvasTransform.GetComponent<CanvasGroup>();
            textElement = GetComponentInChildren<Text>();
            localizeElement = GetComponentInChildren<Localize>();

            ControllerAwarePrompt = GetComponentInChildren<ControllerAwarePrompt>();
        }

        private void Update()
        {
            // Runs every frame, so the prompt's alpha follows the hide-UI setting even while the
            // canvas is scaled up.
            if(canvasGroup!=null)
                canvasGroup.alpha = game.utils.YagaGame.MetaData.Settings.IsUIHidden ? 0 : 1;
        }

        public void Show(PlayerController playerController)
        {
            // Binds the controller with no input delay, so the prompt can react on the next
            // update.
            ControllerAwarePrompt.SetPlayerController(playerController,0);
            ControllerAwarePrompt.enabled = true;
            canvasTransform.DOKill();
            // Killing the running tweens first stops a half-finished hide from fighting this
            // scale-up; the elastic ease overshoots slightly before it settles at 1.
            Tweener showTween = canvasTransform.DOScale(1, 0.5f);
            showTween.easeOvershootOrAmplitude = 0.1f;
            showTween.SetEase(Ease.OutElastic);
        }

        public void Hide(bool fast = false)
        {
            // The fast path snaps the scale to zero at once, with no tween; both paths stop the
            // prompt from reading input.
            if(fast)
            {
                canvasTransform.DOKill();
                canvasTransform.localScale = Vector2.zero;
                ControllerAwarePrompt.enabled = false;
            }
            else
            {
                canvasTransform.DOKill();
                canvasTransform.DOScale(0, 0.3f).SetEase(Ease.InExpo);
                ControllerAwarePrompt.enabled = false;
            }
        }
    }
}
