/*
 * Fades the screen to and from black by tweening an alpha value with DOTween and drawing a
 * full-screen black texture at that alpha in OnGUI. The public coroutines wait for their tween to
 * finish, and QuestFadeToBlack runs a fade out then a fade in, taking twice TransitionTime.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace yaga.code.game.utils
{
    public class YagaCameraTransition : MonoBehaviour
    {
        public float TransitionTime;
        public Ease TransitionIntoSceneEase;
        public Ease TransitionOutOfSceneEase;
        float alpha;
        Texture2D _blackTexture=null;

        Texture2D blackTexture
        {
            get
            {
                if (_blackTexture == null)
                {
                    _blackTexture=new Texture2D(1, 1);
                    _blackTexture.SetPixel(1, 1, Color.black);
                    _blackTexture.Apply();
                }
                return _blackTexture; 
            }
        }
        public IEnumerator ToBlack()
        {
            return TransitionOutOfScene();
        }
        public IEnumerator FromBlack()
        {
            return TransitionIntoScene();
        }

        /// <summary>
        /// This is an iterator body, so the tween starts only when the caller runs it as a
        /// coroutine, not when the method is called.
        /// </summary>
        public IEnumerator TransitionIntoScene()
        {
            var tween = DOTween.To(() => alpha, x => alpha = x, 0f, TransitionTime);
            tween.SetEase(TransitionIntoSceneEase);
            yield return tween.WaitForCompletion();
        }

        public IEnumerator TransitionOutOfScene()
        {
            var tween = DOTween.To(() => alpha, x => alpha = x, 1f, TransitionTime);
            tween.SetEase(TransitionOutOfSceneEase);
            yield return tween.WaitForCompletion();
        }

        public void QuestFadeToBlack()
        {
            StartCoroutine(FadeInOut());
        }
        IEnumerator FadeInOut()
        {
            yield return TransitionOutOfScene();
            yield return TransitionIntoScene();
        }

        void OnGUI()
        {
            // At alpha 0, reached after a fade in, nothing is drawn. GUI.color is reset after
            // drawing so that later GUI calls are not tinted.
            if (alpha <= 0)
            {
                return;
            }

            GUI.color = new Color(1f, 1f, 1f, alpha);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
            GUI.color = Color.white;
        }

    }
}
