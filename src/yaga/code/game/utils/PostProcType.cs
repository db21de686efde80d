/*
 * Post-processing profiles: none, regular, throne room or pause screen.
 */
using UnityEngine.Rendering.PostProcessing;

namespace yaga.code.game.utils
{
	public enum PostProcType
	{
		None,
		Regular,
		ThroneRoom,
		PauseScreen,
	}
}
