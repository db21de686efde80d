/*
 * Wraps the persisted SettingsData so that each option setter writes straight to the saved record.
 * The exception is IsUIHidden, which is kept only on this object. GameDetails turns the stored
 * detail number into the settings enum.
 */
using yaga.code.game.user_data.data;

namespace yaga.code.game.user_data.states
{
    public class Settings
    {
        private SettingsData data;

        public Settings(SettingsData data)
        {
            this.data = data;
        }

        /// <summary>
        /// An auto-property, not stored in SettingsData, so it is not part of saved settings.
        /// </summary>
        public bool IsUIHidden { get; set; } = false;

        public float Vibration
        {
            get
            {
                return this.data.Vibration;
            }
            set
            {
                this.data.Vibration = value;
            }
        }
        public bool Windowed
        {
            get
            {
                return this.data.Windowed;
            }
            set
            {
                this.data.Windowed = value;
            }
        }

        public int Details
        {
            get
            {
                return this.data.Details;
            }
            set
            {
                this.data.Details = value;
            }
        }

        public float AudioSfxVolume
        {
            get
            {
                return this.data.AudioSfxVolume;
            }
            set
            {
                this.data.AudioSfxVolume = value;
            }
        }

        public float AudioMusicVolume
        {
            get
            {
                return this.data.AudioMusicVolume;
            }
            set
            {
                this.data.AudioMusicVolume = value;
            }
        }

        public float AudioDialogueVolume
        {
            get
            {
                return this.data.AudioDialogueVolume;
            }
            set
            {
                this.data.AudioDialogueVolume = value;
            }
        }

        /// <summary>
        /// Exposed as a code but backed by the LanguageName field.
        /// </summary>
        public string LanguageCode
        {
            get
            {
                return this.data.LanguageName;
            }
            set
            {
                this.data.LanguageName = value;
            }
        }

        public bool ShowLocHelpers
        {
            get
            {
                return this.data.ShowLocHelpers;
            }
            set
            {
                this.data.ShowLocHelpers = value;
            }
        }

        public bool IsBloodEnabled
        {
            get
            {
                return this.data.BloodEnabled;
            }
            set
            {
                this.data.BloodEnabled = value;
            }
        }

        public bool IsDemoMode
        {
            get { return this.data.DemoMode; }
            set { this.data.DemoMode = value; }
        }

        /// <summary>
        /// Read-only here; its value comes only from the stored data.
        /// </summary>
        public float DemoModeIdleSecondsToVideo
        {
            get { return this.data.DemoModeIdleSecondsToVideo; }
        }


        /// <summary>
        /// Any stored number that matches none of the three detail levels, for example one left
        /// over from another platform's save, maps to PlatformDefault.
        /// </summary>
        public SettingsData.GameDetailsSettings GameDetails
        {
            get
            {
                switch (this.data.Details)
                {
                    case (int)SettingsData.GameDetailsSettings.Detail1:
                        return SettingsData.GameDetailsSettings.Detail1;

                    case (int)SettingsData.GameDetailsSettings.Detail2:
                        return SettingsData.GameDetailsSettings.Detail2;

                    case (int)SettingsData.GameDetailsSettings.Detail3:
                        return SettingsData.GameDetailsSettings.Detail3;
                }

                return SettingsData.GameDetailsSettings.PlatformDefault;
            }
        }
    }
}
