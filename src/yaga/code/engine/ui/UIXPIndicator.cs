/*
 * Animates an XP bar toward the character's current XP ratio. Each frame the fill is lerped toward
 * the target, with a blend factor that grows by elapsed game time times XPFillSpeed. Once the fill
 * reaches or passes the target, it snaps to the exact ratio and the factor resets. Nothing moves
 * until SetStats has supplied the stats.
 */
using UnityEngine;
using UnityEngine.UI;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.engine.ui
{
    class UIXPIndicator : MonoBehaviour
    {
        public Image XPIndicator;
        public float XPFillSpeed = 0.3f;


        private CharacterStats ivanStats;
        private float updatetimelapse;
        private string UniqueName = "UIXPIndicator";

        public void SetStats(CharacterStats stats)
        {
            ivanStats = stats;
        }

        void Update()
        {
            if (ivanStats && XPIndicator.fillAmount != ivanStats.XPRatio)
            {
                float target = ivanStats.XPRatio;

                updatetimelapse += YagaTime.GetElapsedTime() * XPFillSpeed;

                float newValue = Mathf.Lerp(XPIndicator.fillAmount, target, updatetimelapse);

                XPIndicator.fillAmount = newValue;

                // A drop in XP ratio snaps on the first frame, because a lerp toward a lower
                // target never lands below it.
                if (XPIndicator.fillAmount >= target)
                {
                    XPIndicator.fillAmount = ivanStats.XPRatio;
                    updatetimelapse = 0;
                }
            }
        }
    }
}
