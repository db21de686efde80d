/*
 * How an item count is shown: not at all, as a number, as sprites, or mixed.
 */
using playground.code.ecs;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.utils;

namespace yaga.code.game.ui
{
	public enum ItemsCountDisplay
	{
		ItemsCountDisplayNone = 0,
		ItemsCountDisplayNumber,
		ItemsCountDisplaySprites,
		ItemsCountDisplayMixed
	}
}
