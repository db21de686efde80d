/*
 * Non-serialized bundle describing a map change: map data, scene, spawn point, camera LUT, weather
 * and world charms. It starts with no weather and an empty charm list.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.game.scriptableobjects;

namespace yaga.code.game.user_data.data
{
    public class MapTransitionData
    {
        public MapData MapData;
        public string SceneName;
        public string SpawnPoint;
        public Texture CameraLUT;
        public WeatherConditions Weather;
        public List<WorldCharmDefinition> WorldCharms;

        public MapTransitionData()
        {
            MapData = null;
            CameraLUT = null;
            Weather = WeatherConditions.None;
            WorldCharms = new List<WorldCharmDefinition>();
        }
    }
}
