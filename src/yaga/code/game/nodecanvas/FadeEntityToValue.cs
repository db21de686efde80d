/*
 * Action that starts fading the agent's Spine skeleton alpha toward TargetAlpha over FadeDuration,
 * then reports success immediately. The coroutine changes the colour on later frames. No fade
 * starts when the current alpha already equals the target.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Spine.Unity;
using System.Collections;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas
{
    [Icon("yaga")]
    [Name("Fade Entity", 0)]
    [Category("Yaga")]
    public class FadeEntityToValue : ActionTask
    {
        // Private Fields
        private float timelapse;
        private bool duringFade;
        private MeshRenderer renderer;
        private SkeletonAnimation skeletonAnimation;
        private Color initialColor;
        private Entity entity;

        public float TargetAlpha = .5f;
        public float FadeDuration = .3f;

        protected override void OnExecute()
        {
            skeletonAnimation = agent.gameObject.GetComponent<SkeletonAnimation>();
            initialColor = skeletonAnimation.Skeleton.GetColor();
            entity = agent.gameObject.GetComponent<Entity>();

            if (initialColor.a != TargetAlpha && !duringFade)
            {
                StartCoroutine(Fade());
            }
            EndAction(true);
        }

        private IEnumerator Fade()
        {
            timelapse = 0;
            duringFade = true;
            while (timelapse < FadeDuration)
            {
                // Linear blend from the alpha read at execute time: with start 1, target 0.5 and
                // duration 0.3, the alpha is 0.75 at 0.15 s elapsed. RGB stays at the initial
                // values.
                float finalAlpha = Mathf.Lerp(initialColor.a, TargetAlpha, timelapse / FadeDuration);
                skeletonAnimation.Skeleton.SetColor(new Color(initialColor.r, initialColor.g, initialColor.b, finalAlpha));
                // Time advances by the entity's own elapsed game time from YagaTime.
                timelapse += YagaTime.GetElapsedGameTime(entity);
                yield return null;
                duringFade = false;
            }
            // The loop exits before the ratio reaches 1, so the exact target alpha is set at the
            // end.
            skeletonAnimation.Skeleton.SetColor(new Color(initialColor.r, initialColor.g, initialColor.b, TargetAlpha));
        }
    }
}
