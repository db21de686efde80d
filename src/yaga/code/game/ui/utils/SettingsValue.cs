/*
 * Serializable setting values: On is zero and Off one, then Low, Medium and High as 2 to 4 for
 * graded settings.
 */
using Cinemachine;
using FMODUnity;
using playground.code.ecs;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using yaga.code.game.user_data;
using yaga.code.game.user_data.data;
using yaga.code.utils;

namespace yaga.code.game.ui.utils
{
	[System.Serializable]
	public enum SettingsValue
	{
		On = 0,
		Off,
		Low,
		Medium,
		High
	}
}
