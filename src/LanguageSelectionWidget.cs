/*
 * Shows the localization system's languages as arrowed options and makes the chosen one the game's
 * language. The list is filled once, on the first Update, and starts on the language stored in
 * settings. HandleSelection turns the shown name back into a language code, applies it and saves
 * the settings.
 */
using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;
using yaga.code.game;
using yaga.code.game.utils;

public class LanguageSelectionWidget : SelectionWithArrowsWidget
{
    private List<string> languageNames;

    void Update()
    {
        // A null list means the options have not been built yet, so this block runs only once, on
        // the first frame; later frames do nothing.
        if (languageNames == null)
        {
            languageNames = LocalizationManager.GetAllLanguages(true);
            OptionsStrings.Clear();

            foreach (string language in languageNames)
            {
                OptionsStrings.Add(language);
            }

            string languageName = LocalizationManager.GetLanguageFromCode(YagaGame.MetaData.Settings.LanguageCode, true);

            int i = OptionsStrings.IndexOf(languageName);
            // The stored code has no matching language name in the list, so the widget shows the
            // first option and the game falls back to "en".
            if (i == -1)
            {
                i = 0;
                YagaGame.MetaData.Settings.LanguageCode = "en";
                LocalizedStrings.ChangeLanguage("en");
            }

            CurrentSelectionText.text = OptionsStrings[i];
            CurrentIndex = i;
        }
    }
    
    public override void HandleSelection()
    {
        string selectedLanguage = CurrentSelectionText.text;
        // The name is mapped back to a code; when no code is found, "en" is used instead.
        string selectedLanguageCode = LocalizationManager.GetLanguageCode(selectedLanguage);
        if (string.IsNullOrEmpty(selectedLanguageCode))
        {
            selectedLanguageCode = "en";
        }
        
        YagaGame.MetaData.Settings.LanguageCode = selectedLanguageCode;
        LocalizedStrings.ChangeLanguage(selectedLanguageCode);
        YagaGame.MetaData.SaveSettingsData(false);
        
        //Once we moved to a new language, if we have chosen a RTL language,
        //we need to make sure we are actually displaying the string right.
        if (LocalizedStrings.IsRTL())
        {
            // Runs after the language change, so the current language's direction decides whether
            // the shown name needs the right-to-left fix.
            string sRTLCorrectedString = I2.Loc.LocalizationManager.ApplyRTLfix(CurrentSelectionText.text, 0, true);
            CurrentSelectionText.text = sRTLCorrectedString;
        }
    }
}
