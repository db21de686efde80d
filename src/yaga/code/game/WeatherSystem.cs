using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.utils;

namespace yaga.code.game
{
    /// <summary>
    /// Shows the weather that the game asks for: a spawn point asks for the map's weather, a buff
    /// such as Perun's horn for rain while it lasts. The effect object of the asked conditions is
    /// shown and the others hidden; None hides them all.
    /// </summary>
    public class WeatherSystem : YagaSystem
    {
        private const string UniqueName = "weather_system";

        public GameObject RainEffect;
        public GameObject SnowEffect;

        private YagaBusSystem.FrameEventCallback WeatherChanged_cb;

        protected override void OnStart()
        {
            base.OnStart();
            WeatherChanged_cb = WeatherChanged;
            SetWeather(WeatherConditions.None);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.StartWeatherEffect, UniqueName, WeatherChanged_cb);
        }

        private void WeatherChanged(YagaEventArgs eventArgs)
        {
            SetWeather(((WeatherEffectsEventArgs)eventArgs).NewWeatherConditions);
        }

        private void SetWeather(WeatherConditions conditions)
        {
            RainEffect.SetActive(conditions == WeatherConditions.Rain);
            SnowEffect.SetActive(conditions == WeatherConditions.Snow);
        }
    }
}
