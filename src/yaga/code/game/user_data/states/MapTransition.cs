/*
 * Holds one pending scene load in a MapTransitionData: scene name, spawn point, map data, camera
 * LUT, weather and a queue of world charms. The Setup methods overwrite these values before a
 * load, and the Current properties read them back afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.game.scriptableobjects;
using yaga.code.game.scriptable_objects.narrative;
using yaga.code.game.user_data.data;

namespace yaga.code.game.user_data.states
{
    /// <summary>
    /// Load request with data passed to the next scene
    /// </summary>
    public class MapTransition
    {
        private MapTransitionData data;

        public MapTransition()
        {
            data = new MapTransitionData();
        }

        public string CurrentSpawnPoint => data.SpawnPoint;
        public MapData CurrentMapData => data.MapData;
        public Texture CurrentCameraLUT => data.CameraLUT;
        public WeatherConditions CurrentWeather => data.Weather;
        public string CurrentScene => data.SceneName;
        public List<WorldCharmDefinition> CharmsQueue => data.WorldCharms;

        /// <summary>
        /// For a plain scene the map data is cleared, weather is set to None and the charm queue is
        /// emptied, so nothing from an earlier level carries over.
        /// </summary>
        public void SetupAsNewScene(string sceneName, string spawnPoint, Texture cameraLUT = null)
        {
            data.MapData = null;
            data.SceneName = sceneName;
            data.SpawnPoint = spawnPoint;
            data.CameraLUT = cameraLUT;
            data.Weather = WeatherConditions.None;
            data.WorldCharms.Clear();
        }

        /// <summary>
        /// Level loads always target the "world" scene. A mod replaces the map only when it has an
        /// override, but its LUT and weather always replace the chapter's, and its charms are
        /// appended after the chapter's: chapter charms [A, B] with mod charms [C] give [A, B, C].
        /// </summary>
        public void SetupAsNewLevel(ChapterDefinition chapter, ChapterMod mod = null, bool isGameLoad = false)
        {
            data.MapData = chapter.MapData;
            data.SceneName = "world";
            data.SpawnPoint = chapter.SpawnPoint;
            
            // This is a hack to spawn Ivan somewhere else
            // if the game was loaded and the level has a specific post-tutorial spawn point
            if (isGameLoad && !string.IsNullOrEmpty(chapter.SpawnPointOnLoadGame))
            {
                data.SpawnPoint = chapter.SpawnPointOnLoadGame;
            }

            data.CameraLUT = chapter.CameraLUT;
            data.Weather = chapter.Weather;
            // Must clear first, then add
            data.WorldCharms.Clear();
            if (chapter.WorldCharms != null)
                data.WorldCharms.AddRange(chapter.WorldCharms);

            if (mod != null)
            {
                if (mod.OverrideMapData != null)
                {
                    data.MapData = mod.OverrideMapData;
                }

                data.CameraLUT = mod.CameraLUT;
                data.Weather = mod.Weather;
                data.WorldCharms.AddRange(mod.WorldCharms);
            }
        }

        /// <summary>
        /// Changes only the map data and spawn point. Scene name, LUT, weather and charms keep the
        /// values from the last setup.
        /// </summary>
        public void SetupAsFallback(MapData mapData, string spawnPoint)
        {
            data.MapData = mapData;
            data.SpawnPoint = spawnPoint;
        }
    }
}
