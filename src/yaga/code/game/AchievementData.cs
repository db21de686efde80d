using UnityEngine;

namespace yaga.code.game
{
    /// <summary>
    /// One entry of the achievements list. AchievementName is the achievement id, also the prefix of
    /// its ".name" and ".desc" strings; a hidden one keeps its text secret until it is awarded.
    /// </summary>
    public class AchievementData : ScriptableObject
    {
        public string AchievementName;
        public bool Hidden;
        public Texture2D AchievementImage;
    }
}
