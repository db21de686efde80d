using playground.code.ecs;
using yaga.code.utils;

namespace yaga.code.game.enums
{
	/// <summary>
	/// Kinds of minimap icon, from Camp at zero to Encounter at seven.
	/// </summary>
	public enum MinimapIconType
	{
		Camp,
		Exit,
		Quest,
		Altar,
		Anvil,
		Merchant,
		Oven,
		Encounter
	}
}
