using UnityEngine;

namespace yaga.code.game.utils
{
    /// <summary>
    /// Animation names: a base name such as "melee1" is played as a directional variant
    /// ("melee1_up", "melee1_down"), a trimmed cut ("_trim") or a version without blood
    /// ("_no_blood"). Code compares base names.
    /// </summary>
    public static class YagaAnimsHelper
    {
        private const string UpPostfix = "_up";
        private const string DownPostfix = "_down";
        private const string TrimPostfix = "_trim";
        private const string NoBloodPostfix = "_no_blood";

        /// <summary>
        /// The base name, without the trim, blood and direction endings:
        /// "Ivan_4way_1h_attack_6_trim" gives "Ivan_4way_1h_attack_6".
        /// </summary>
        public static string TrimModifiedAnimationName(string animationName)
        {
            if (string.IsNullOrEmpty(animationName))
            {
                return animationName;
            }

            foreach (string postfix in new[] { TrimPostfix, NoBloodPostfix, UpPostfix, DownPostfix })
            {
                if (animationName.EndsWith(postfix))
                {
                    animationName = animationName.Substring(0, animationName.Length - postfix.Length);
                }
            }
            return animationName;
        }

        /// <summary>
        /// "_up" or "_down" when the facing points more up or down than sideways; nothing
        /// otherwise.
        /// </summary>
        public static string GetDirectionalPostfix(Vector2 facing)
        {
            if (Mathf.Abs(facing.y) <= Mathf.Abs(facing.x))
            {
                return string.Empty;
            }
            return facing.y > 0 ? UpPostfix : DownPostfix;
        }

        public static bool IsAnimationBloody(string animationName)
        {
            return animationName.Contains("blood") && !animationName.EndsWith(NoBloodPostfix);
        }

        public static string GetNoBloodName(string animationName)
        {
            return animationName + NoBloodPostfix;
        }
    }
}
