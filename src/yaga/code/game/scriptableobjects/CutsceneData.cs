/*
 * Holds one cutscene's video and subtitles; VideoLibrary reads hasNoBloodVersion to choose a
 * no-blood variant.
 */
using UnityEngine;
using UnityEngine.Video;
using yaga.code.game.scriptableobjects;

namespace yaga.code.game.scriptableobjects
{
	[CreateAssetMenu(menuName = "Yaga/Cutscenes/CutsceneData")]
	public class CutsceneData : ScriptableObject
	{
		public VideoClip Video;
		public bool hasNoBloodVersion;
		public SubtitleData Subtitle;
        public string SwitchVideo;
	}
}
