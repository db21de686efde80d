using System;
using System.IO;
using UnityEngine;
using yaga.code.game.user_data.data;

namespace yaga.code.game.user_data.states
{
    /// <summary>
    /// What holds for every save slot: the options, the global flags and the slots themselves.
    /// Each is a JSON file in the persistent data folder; a file that is missing gives the
    /// defaults.
    /// </summary>
    public class MetaData
    {
        private const string SettingsFile = "settings.dat";

        private SettingsData settingsData;

        /// <summary>
        /// False while the settings file on disk could not be read, so that changes do not
        /// overwrite it until a save is forced.
        /// </summary>
        private bool settingsSaveEnabled;

        public MetaData()
        {
            settingsData = ReadFile<SettingsData>(SettingsFile, out bool settingsUnreadable) ?? new SettingsData();
            settingsSaveEnabled = !settingsUnreadable;
            GlobalData globalData = ReadFile<GlobalData>(GameSaves.GlobalDataFile, out _) ?? new GlobalData();

            Settings = new Settings(settingsData);
            GlobalFlags = new GlobalFlags(globalData.Flags);
            GameSaves = new GameSaves(globalData);
        }

        public Settings Settings { get; private set; }
        public GlobalFlags GlobalFlags { get; private set; }
        public GameSaves GameSaves { get; private set; }

        public bool GetSettingsSaveEnabled()
        {
            return settingsSaveEnabled;
        }

        /// <summary>
        /// Writes the settings when saving them is enabled; force writes them anyway, which
        /// enables saving again.
        /// </summary>
        public void SaveSettingsData(bool force = false)
        {
            if (!settingsSaveEnabled && !force)
            {
                return;
            }

            WriteFile(SettingsFile, settingsData);
            settingsSaveEnabled = true;
        }

        /// <summary>
        /// Null when the file is missing; also null, with unreadable set, when it holds no data
        /// that JsonUtility can read.
        /// </summary>
        internal static T ReadFile<T>(string fileName, out bool unreadable) where T : class
        {
            unreadable = false;
            string path = Path.Combine(Application.persistentDataPath, fileName);
            if (!File.Exists(path))
            {
                return null;
            }

            T data = null;
            try
            {
                data = JsonUtility.FromJson<T>(File.ReadAllText(path));
            }
            catch (Exception e)
            {
                Debug.LogWarning($"Cannot read {fileName}: {e.Message}");
            }

            unreadable = data == null;
            return data;
        }

        internal static void WriteFile(string fileName, object data)
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName), JsonUtility.ToJson(data, true));
        }

        internal static void DeleteFile(string fileName)
        {
            File.Delete(Path.Combine(Application.persistentDataPath, fileName));
        }
    }
}
