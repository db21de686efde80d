/*
 * Shows one game setting, chosen by SettingType, as a row of option buttons and keeps the matching
 * option highlighted. On Start the current value is read from the saved settings. Picking a value
 * writes it back, applies side effects such as fullscreen or quality level, and saves. NextOption
 * and PreviousOption step with wrap-around but only invoke the target button's onClick, so they
 * change the value only through whatever that click is wired to.
 */
using yaga.code.game.utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace yaga.code.game.ui.utils
{
	public class OptionSelectionWidget : MonoBehaviour
	{

        public SettingsType SettingType;
	    public Color EnabledColor;
	    public Color DisabledColor;
		public List<OptionSelectionWidgetValue> ListOfOptions;

		/// <summary>
		/// Stays On for setting types that LoadOptionValue leaves alone, such as GameReligion.
		/// </summary>
		SettingsValue currentActiveValue = SettingsValue.On;

		void Start ()
		{
		    LoadOptionValue();
		}

		/// <summary>
		/// Only options with a TextMeshProUGUI on their own object are recolored; the one whose
		/// SettingValue matches gets EnabledColor.
		/// </summary>
		void UpdateWidgetSelection ()
		{ 
			for ( int i = 0; i < ListOfOptions.Count; i++ )
			{
				TextMeshProUGUI buttonLabel = ListOfOptions[i].GetComponent<TextMeshProUGUI>();
				if ( buttonLabel )
				{
					buttonLabel.color = ListOfOptions[i].SettingValue != currentActiveValue ? DisabledColor : EnabledColor;
				}
			}
		}

		/// <summary>
		/// E.g. with three options and the current one at index 2, the next index 3 equals Count
		/// and wraps to 0.
		/// </summary>
		public void NextOption ()
		{
			int selectedOption = GetIndexOfCurrentOption();
			selectedOption++;
			if ( selectedOption == ListOfOptions.Count )
			{
				selectedOption = 0;
			}
			
			ListOfOptions[selectedOption].gameObject.GetComponent<Button>().onClick.Invoke();
		}

		/// <summary>
		/// From index 0 it wraps to the last option.
		/// </summary>
		public void PreviousOption ()
		{
			int selectedOption = GetIndexOfCurrentOption();

			selectedOption--;
			if ( selectedOption < 0 )
			{
				selectedOption = ListOfOptions.Count - 1;
			}


			ListOfOptions[selectedOption].gameObject.GetComponent<Button>().onClick.Invoke();
		}

        /*Gets the index of the current active option between the button options*/
		public int GetIndexOfCurrentOption ()
		{
			for ( int i = 0; i < ListOfOptions.Count; i++ )
			{
				if ( ListOfOptions[i].SettingValue == currentActiveValue )
				{
					return i;
				}
			}

			// No match counts as index 0, so NextOption then goes to index 1.
			return 0;
        }

        public void SetOptionValueObject(OptionSelectionWidgetValue newValue)
        {
            SetOptionValue(newValue.SettingValue);
        }

        /// <summary>
        /// Settings are saved after every change, even for GameReligion, which changes nothing. For
        /// Windowed, On means windowed, so fullscreen is set to the opposite.
        /// </summary>
        public void SetOptionValue(SettingsValue newValue)
        {
            currentActiveValue = newValue;

            UpdateWidgetSelection();

            switch (SettingType)
            {
                case SettingsType.Windowed:
                    YagaGame.MetaData.Settings.Windowed = currentActiveValue == SettingsValue.On;
                    Screen.fullScreen = !YagaGame.MetaData.Settings.Windowed;
                    break;
                case SettingsType.Details:
                    SetDetailsLevel(currentActiveValue);
                    break;
                case SettingsType.GameBlood:
                    YagaGame.MetaData.Settings.IsBloodEnabled = (currentActiveValue == SettingsValue.On);
                    break;
                case SettingsType.GameReligion:
                    break;
            }


            YagaGame.MetaData.SaveSettingsData();
        }

        void LoadOptionValue ()
        {
            switch (SettingType)
            {
                case SettingsType.Windowed:
                    currentActiveValue = YagaGame.MetaData.Settings.Windowed ? SettingsValue.On : SettingsValue.Off;
                    break;
                case SettingsType.Details:
                    // Stored details 1, 2 and 3 map to Low, Medium and High; any other number
                    // shows Medium without changing the stored value.
                    switch (YagaGame.MetaData.Settings.Details)
                    {
                        case 1: 
                            currentActiveValue = SettingsValue.Low;
                            break;
                        case 2:
                            currentActiveValue = SettingsValue.Medium;
                            break;
                        case 3:
                            currentActiveValue = SettingsValue.High;
                            break;
                        default:
                            currentActiveValue = SettingsValue.Medium;
                            break;
                    }
                    break;
                case SettingsType.GameBlood:
                    currentActiveValue = YagaGame.MetaData.Settings.IsBloodEnabled ? SettingsValue.On : SettingsValue.Off;
                    break;
                case SettingsType.GameReligion:
                    break;
            }

            UpdateWidgetSelection();
        }


        /// <summary>
        /// Any value other than Low, Medium or High keeps level 1. The level serves both as Unity's
        /// quality level index and as the stored Details value that LoadOptionValue reads back.
        /// </summary>
        void SetDetailsLevel(SettingsValue value)
        {
            int level = 1;
            switch (value)
            {
                case SettingsValue.Low:
                    level = 1;
                    break;
                case SettingsValue.Medium:
                    level = 2;
                break;
                case SettingsValue.High:
                    level = 3;
                    break;
            }

            QualitySettings.SetQualityLevel(level);
            YagaGame.MetaData.Settings.Details = level;
        }
    }
}
