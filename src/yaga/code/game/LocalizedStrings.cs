/*
 * Looks up localized text through I2's LocalizationManager, applies Japanese and French
 * adjustments to the result, and falls back to the key itself when no translation exists. The
 * right-to-left character limit reaches the lookup only when a caller forces a maximum length.
 * ChangeLanguage switches both I2 and the Dialogue System to one language code.
 */
using System;
using com.dorvino.util;
using I2.Loc;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using yaga.code.engine;

namespace yaga.code.game
{
    public class LocalizedStrings
    {
        public const int RTLSpeechBubbleTextLimit = 15;
        
        public static bool IsRTL() => LocalizationManager.IsRight2Left;

        /// <summary>
        /// True only for a non-empty key whose translation is non-empty.
        /// </summary>
        public static bool HasString(string key)
        {
            if (string.IsNullOrEmpty(key)) return false;
            var justInCase = 0;
            var str = LocalizationManager.GetTranslation(key);
            return !string.IsNullOrEmpty(str);
        }

        /// <summary>
        /// Unlike GetString, an empty translation counts as missing, and the caller cannot choose
        /// the limit: it is 15 in right-to-left languages and 0 otherwise. On failure value holds
        /// the key, or null when the key was empty.
        /// </summary>
        public static bool TryGetString(string key, out string value, bool forceMaxCharLegth = false)
        {
            value = null;
            
            if (string.IsNullOrEmpty(key))
            {
                YagaDebug.LogWarning("String key is null.");
                return false;
            }

            var maxChars = 0;
            
            if (IsRTL()) maxChars = RTLSpeechBubbleTextLimit;
            
            var str = forceMaxCharLegth ? 
                LocalizationManager.GetTranslation(key, firstLanguageIfMissing: true, maxCharacters: maxChars) :
                LocalizationManager.GetTranslation(key);

            if (LocalizationManager.CurrentLanguageCode == "ja")
            {
                // Skips text already holding zero-width spaces so the Japanese fix is not applied
                // twice; a null str is left for the fallback below.
                if (str != null && !str.Contains("\u200B"))
                {
                    str = LocalizationManager.ApplyJAFix(str);    
                }
            }
            if (LocalizationManager.CurrentLanguageCode == "fr")
            {
                str = LocalizationManager.ApplyFRFix(str);
            }
            if (string.IsNullOrEmpty(str))
            {
                YagaDebug.LogWarning($"{key} was not found in the language file.");
                value = key;
                return false;
            }
            
            value = str;
            return true;
        }
        
        /// <summary>
        /// A caller's maxChars is used as given, and only a 0 in a right-to-left language becomes
        /// 15. Only a null translation falls back to the key, so an empty one is returned as is,
        /// and an empty key yields the literal text "null".
        /// </summary>
        public static string GetString(string key, bool forceMaxCharLegth = false, int maxChars = 0, bool logError = true)
        {
            if (string.IsNullOrEmpty(key))
            {
                YagaDebug.LogWarning("String key is null.");
                return "null";
            }

            if (IsRTL() && maxChars == 0) maxChars = RTLSpeechBubbleTextLimit;
                
            var str = forceMaxCharLegth ? 
                LocalizationManager.GetTranslation(key, firstLanguageIfMissing: true, maxCharacters: maxChars) :
                LocalizationManager.GetTranslation(key);

            if (LocalizationManager.CurrentLanguageCode == "ja")
            {
                if (str != null && !str.Contains("\u200B"))
                {
                    str = LocalizationManager.ApplyJAFix(str);    
                }
            }
            if (LocalizationManager.CurrentLanguageCode == "fr")
            {
                str = LocalizationManager.ApplyFRFix(str);
            }
            if (str == null)
            {
                if (logError) YagaDebug.LogWarning($"{key} was not found in the language file.");
                return key;
            }

            return str;
        }

        public static void ChangeLanguage(string languageCode)
        {
            if (string.IsNullOrEmpty(languageCode))
            {
                languageCode = "en";
            }
            
            // The I2 language name is looked up from the code, and culture switching is enabled
            // before the language is set. The Dialogue System is given the same code afterwards.
            var dorvinoLanguageName = LocalizationManager.GetLanguageFromCode(languageCode);
            LocalizationManager.EnableChangingCultureInfo(true);
            LocalizationManager.SetLanguageAndCode(dorvinoLanguageName, languageCode);
            DialogueManager.SetLanguage(languageCode);
        }
    }
}
