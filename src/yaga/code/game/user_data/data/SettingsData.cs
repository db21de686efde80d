namespace yaga.code.game.user_data.data
{
    /// <summary>
    /// The player's options, saved apart from the game slots so they hold for every slot.
    /// </summary>
    [System.Serializable]
    public class SettingsData
    {
        /// <summary>
        /// Details is stored as the int of one of these; PlatformDefault is 0.
        /// </summary>
        public enum GameDetailsSettings
        {
            PlatformDefault,
            Detail1,
            Detail2,
            Detail3
        }

        public float Vibration;
        public bool Windowed;
        public int Details;
        public float AudioSfxVolume;
        public float AudioMusicVolume;
        public float AudioDialogueVolume;
        public string LanguageName;
        public bool ShowLocHelpers;
        public bool BloodEnabled;
        public bool DemoMode;
        public float DemoModeIdleSecondsToVideo;

        public SettingsData()
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            Vibration = 1f;
            Windowed = false;
            Details = (int)GameDetailsSettings.PlatformDefault;
            AudioSfxVolume = 1f;
            AudioMusicVolume = 1f;
            AudioDialogueVolume = 1f;
            LanguageName = "en";
            ShowLocHelpers = false;
            BloodEnabled = true;
            DemoMode = false;
        }
    }
}
