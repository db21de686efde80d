/*
 * Position filter options with single-bit values 1, 2, 4 and 8; Undefined takes 1, so no member is
 * zero.
 */
using System;
using playground.code.ecs;
using yaga.code.game.map_generation;
using yaga.code.game.pathfinding;
using yaga.code.utils;
using Random = UnityEngine.Random;

namespace yaga.code.game.entitysystems
{
	public enum PositionFilters
	{
		Undefined = 0x0001,
		DistanceToIvan = 0x0002,
		InversDistanceToIvan = 0x0004,
		DistanceToOtherEnemies = 0x0008
	}
}
