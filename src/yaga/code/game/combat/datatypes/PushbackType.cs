/*
 * Pushback kinds where Default is an alias for Normal at zero and Focused is 1.
 */
using UnityEngine;
using yaga.code.utils;

namespace yaga.code.game.combat.datatypes
{
	public enum PushbackType
	{
		Normal,
		Default = Normal,
		Focused,
	}
}
