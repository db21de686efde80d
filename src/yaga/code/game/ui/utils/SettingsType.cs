/*
 * Serializable kinds of setting, None at zero, covering vibration, window mode, detail, three
 * audio channels and game content options.
 */
using playground.code.ecs;
using TMPro;
using UnityEngine;
using yaga.code.utils;
using Random = UnityEngine.Random;

namespace yaga.code.game.ui.utils
{
	[System.Serializable]
	public enum SettingsType
	{
		None = 0,
		Vibration,
		Windowed,
		Details,
		AudioEffects,
		AudioMusic,
		AudioVoices,
		GameBlood,
		GameReligion
	}
}
