/*
 * Prompt kinds: Default at zero, then Button, Hidden and Tutorial.
 */
using yaga.code.utils;

namespace yaga.code.game.ui
{
	public enum PromptType
	{
		PromptTypeDefault = 0,
		PromptTypeButton,
		PromptTypeHidden,
		PromptTypeTutorial
	}
}
