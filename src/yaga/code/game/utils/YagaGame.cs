using System;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.game.user_data.data;
using yaga.code.game.user_data.states;

namespace yaga.code.game.utils
{
    /// <summary>
    /// The game: InitGame starts it once, from the first scene. The static members reach what it
    /// holds for the whole run (the options and save slots, the director, the stories); an instance
    /// is the game of one save slot, built over its saved data, and CurrentGame is the one played.
    /// </summary>
    public class YagaGame
    {
        public static YagaGame CurrentGame { get; internal set; }
        /// <summary>
        /// Read on first use, so the scene's managers that start before the game have the
        /// options; InitGame reads it again.
        /// </summary>
        public static MetaData MetaData => metaData ?? (metaData = new MetaData());
        public static YagaDirector Director { get; private set; }
        public static StoryManager Stories { get; private set; }

        /// <summary>
        /// Development builds show the objects kept for development.
        /// </summary>
        public static bool IsDevMode => Debug.isDebugBuild;

        private static MetaData metaData;

        /// <summary>
        /// Reads the options and the save slots, loads the active slot's game, and hands over to
        /// the director, which loads the game's level and shows the main menu over it. The
        /// scene-wide hub of the first scene is kept across the level loads.
        /// </summary>
        public static void InitGame()
        {
            metaData = new MetaData();
            MetaData.GameSaves.LoadCurrentGame();

            UnityEngine.Object.DontDestroyOnLoad(Globals.Instance.gameObject);

            var director = new GameObject("director");
            UnityEngine.Object.DontDestroyOnLoad(director);
            Director = director.AddComponent<YagaDirector>();

            Stories = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("story/story_manager")).GetComponent<StoryManager>();
            UnityEngine.Object.DontDestroyOnLoad(Stories.gameObject);

            Director.LoadGameStateAtGameStart();
        }

        /// <summary>
        /// Writes the current game to its slot, when saving it is enabled.
        /// </summary>
        public static void SaveCurrentGameData()
        {
            MetaData.GameSaves.SaveCurrentGame(false);
        }

        private GameSaveData data;

        /// <summary>
        /// Play time since the last save, which the save adds to the saved total.
        /// </summary>
        private float playStartTime;

        public YagaGame(GameSaveData data, List<string> awardedAchievementIds)
        {
            this.data = data;
            Player = new PlayerState(data.CharacterData);
            Narrative = new Narrative(data.NarrativeData);
            WorldFlags = new WorldFlags(data.WorldFlags);
            MapTransition = new MapTransition();
            Achievements = new Achievements(data.AchievementsData, awardedAchievementIds);
            PersonalityTracker = new PersonalityTracker(data.PersonalityHistory);
            HistoryTracker = new HistoryTracker(data.HistoryData);
            playStartTime = Time.unscaledTime;
        }

        public PlayerState Player { get; private set; }
        public Narrative Narrative { get; private set; }
        public WorldFlags WorldFlags { get; private set; }
        public MapTransition MapTransition { get; private set; }
        public Achievements Achievements { get; private set; }
        public PersonalityTracker PersonalityTracker { get; private set; }
        public HistoryTracker HistoryTracker { get; private set; }

        /// <summary>
        /// True when the slot's file was missing or unreadable and this game started over.
        /// </summary>
        public bool WasMissingOrCorrupt => data.wasMissingOrCorrupt;

        public void ResetCorruptFlag()
        {
            data.wasMissingOrCorrupt = false;
        }

        /// <summary>
        /// The saved play time plus the time played since.
        /// </summary>
        public TimeSpan GetPlayTime => data.TimingData.TotalGameTime + TimeSpan.FromSeconds(Time.unscaledTime - playStartTime);

        /// <summary>
        /// The data to write, with the play time so far added to its total and today as the date
        /// last played.
        /// </summary>
        internal GameSaveData GetDataToSave()
        {
            data.TimingData.TotalGameTime = GetPlayTime;
            data.TimingData.LastPlayedDate = DateTime.Now;
            playStartTime = Time.unscaledTime;
            return data;
        }
    }
}
