/*
 * Carries full ShakeParams, whereas CameraShakeEventArgs carries only a ShakeType.
 */
using yaga.code.game.utils;

namespace yaga.code.engine
{
	public class ShakeCameraEventArgs : YagaEventArgs
	{
		public ShakeParams ShakeParams;
	}
}
