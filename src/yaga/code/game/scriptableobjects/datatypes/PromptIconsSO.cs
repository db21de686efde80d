/*
 * Where a prompt is used and which input device it targets, both with explicit values starting at
 * zero.
 */
using yaga.code.utils;

namespace yaga.code.game.scriptableobjects.datatypes
{
	public enum PromptUsage
	{
		UI = 0,
		Dialogue = 1,
		World = 2
	}

	public enum SupportedController
	{
		Keyboard = 0,
		ControllerXBOX = 1,
		ControllerPS4 = 2,
		ControllerSwitch = 3,
		ControllerApple = 4,
		ControllerTouch = 5
	}
}
