/*
 * Grid layout options for pathfinding: OrthogonalQuad, OrthogonalHexa or IsometricHexa.
 */
using Pathfinding;
using UnityEngine;
using GraphUpdateScene = Pathfinding.GraphUpdateScene;

namespace yaga.code.game.pathfinding
{
	internal enum YagaGridOptions
	{
		OrthogonalQuad,
		OrthogonalHexa,
		IsometricHexa
	}
}
