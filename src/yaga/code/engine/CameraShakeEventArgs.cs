/*
 * Event payload selecting which ShakeType the camera shake uses.
 */
using yaga.code.game.utils;

namespace yaga.code.engine
{
	public class CameraShakeEventArgs : YagaEventArgs
	{
        public ShakeType Type;
    }
}
