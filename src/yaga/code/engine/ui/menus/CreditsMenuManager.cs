/*
 * Runs the credits screen. On open it fades the content in from the top, waits, scrolls to the
 * bottom, waits again, then fades out and closes itself. Vertical axis input or credit-scroll
 * input triples the scroll speed. Post effects use the regular profile while the screen is open
 * and are restored on close.
 */
using DG.Tweening;
using UnityEngine.UI;
using yaga.code.game.utils;

namespace yaga.code.engine.ui.menus
{
    internal class CreditsMenuManager : YagaShowHideScreenManager
    {
        public ScrollRect scrollrect;   
        public UnityEngine.CanvasGroup content;     
        public float scrollSpeed;

        /// <summary>
        /// Both delays are set to 4 s on open. scrollDelay holds back scrolling, and fadeoutDelay
        /// holds back the close after the bottom is reached.
        /// </summary>
        private float scrollDelay;
        private float fadeoutDelay;
        private UnityEngine.GameObject closeAction;

        private bool isScrolling;

        protected override void OnStart()
        {
            base.OnStart();
            closeAction = transform.Find("credits_menu_canvas/tooltips/prompt_back").gameObject;
        }
        
        protected override void OnMenuAdded(YagaEventArgs eventArgs)
        {
            base.OnMenuAdded(eventArgs);
            ChangePostEffects(PostProcType.Regular);
            // In ScrollRect's normalized position, 1 is the top, so every opening starts from the
            // top.
            scrollrect.verticalNormalizedPosition = 1;
            content.alpha = 0;
            content.DOFade(1, 1).SetEase(Ease.InOutSine);
            scrollDelay = 4;
            fadeoutDelay = 4;
            isScrolling = true;
            UpdatePrompts(closeAction);
        }

        protected override void OnMenuClosing()
        {
            RestorePostEffects();
            isScrolling = false;
            base.OnMenuClosing();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if(!isVisible)
                return;
            
            bool hasAnyInput = YagaInput.HasInputForCreditsScroll();
            
            if(playerController != null && playerController.PlayerInput != null && UnityEngine.Mathf.Abs(playerController.PlayerInput.GetAxis("AxisVertical")) > 0.1f) 
                hasAnyInput = true;   
            
            if(isScrolling)
            {
                if(scrollDelay > 0)
                {
                    scrollDelay -= UnityEngine.Time.deltaTime;
                }
                if(scrollDelay <= 0)
                {
                    if(scrollrect.normalizedPosition.y > 0)
                    {
                        // The position drops by scrollSpeed per second, three times as fast with
                        // input. With scrollSpeed 0.05 and no input, the full list takes 20 s.
                        scrollrect.normalizedPosition -= UnityEngine.Vector2.up * (!hasAnyInput ? 1f : 3f) * scrollSpeed * UnityEngine.Time.deltaTime;
                        if(scrollrect.normalizedPosition.y <= 0)
                        {
                            fadeoutDelay = 4;
                        }
                    }
                }
                
                if(scrollrect.normalizedPosition.y <= 0 && fadeoutDelay > 0)
                {
                    fadeoutDelay -= UnityEngine.Time.deltaTime;
                    // The fade and close start only in the frame where fadeoutDelay crosses 0,
                    // because later frames fail the above-0 check.
                    if(fadeoutDelay <= 0)
                    {
                        content.DOFade(0, 1).SetEase(Ease.InOutSine).OnComplete(()=>CloseMenu());
                    }
                }
            }
        }
    }
}
