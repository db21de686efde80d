/*
 * Currency kinds: Kopeks as the zero default, and BodyParts.
 */
using UnityEngine;

namespace yaga.code.game.enums
{
	public enum CurrencyType
	{
		Kopeks,
		BodyParts
	}
}
