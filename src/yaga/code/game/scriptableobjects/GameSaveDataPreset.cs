/*
 * Asset that wraps a GameSaveData value so a save state can be authored in the editor.
 */
using UnityEngine;
using yaga.code.game.user_data;
using yaga.code.game.user_data.data;

namespace yaga.code.game.scriptableobjects
{
	[CreateAssetMenu(menuName = "Yaga/System/GameSaveDataPreset")]
	public class GameSaveDataPreset : ScriptableObject
	{
		public GameSaveData Data;
	}
}
