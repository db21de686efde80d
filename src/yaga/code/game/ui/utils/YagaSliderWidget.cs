/*
 * Binds one UI Slider to one audio or vibration setting picked by SettingType: Start copies the
 * stored value into the slider, and SliderChanged writes the new value into
 * YagaGame.MetaData.Settings and saves. A SettingType matching none of the four cases leaves the
 * slider as set in the scene but still saves on change.
 */
using UnityEngine;
using UnityEngine.UI;
using yaga.code.game.utils;

namespace yaga.code.game.ui.utils
{
    public class YagaSliderWidget : MonoBehaviour
    {
        public SettingsType SettingType;
        private Slider slider;

        private void Start()
        {
            // Needs a Slider on the same GameObject, or the assignments below throw.
            slider = GetComponent<Slider>();
            if (SettingType == SettingsType.AudioEffects)
            {
                // Setting slider.value raises onValueChanged when the value differs, so if
                // SliderChanged listens to it, this value is written back and saved.
                slider.value = YagaGame.MetaData.Settings.AudioSfxVolume;
            }
            if (SettingType == SettingsType.AudioMusic)
            {
                slider.value = YagaGame.MetaData.Settings.AudioMusicVolume;
            }
            if (SettingType == SettingsType.AudioVoices)
            {
                slider.value = YagaGame.MetaData.Settings.AudioDialogueVolume;
            }
            if (SettingType == SettingsType.Vibration)
            {
                slider.value = YagaGame.MetaData.Settings.Vibration;
            }
        }

        public void SliderChanged(float value)
        {
            if (SettingType == SettingsType.AudioEffects)
            {
                YagaGame.MetaData.Settings.AudioSfxVolume = value;
            }
            if (SettingType == SettingsType.AudioMusic)
            {
                YagaGame.MetaData.Settings.AudioMusicVolume = value;
            }
            if (SettingType == SettingsType.AudioVoices)
            {
                YagaGame.MetaData.Settings.AudioDialogueVolume = value;
            }
            if (SettingType == SettingsType.Vibration)
            {
                YagaGame.MetaData.Settings.Vibration = value;
            }
            // Saves on every call, so a slider dragged through many values saves once per value.
            YagaGame.MetaData.SaveSettingsData(false);
        }
    }
}
