/*
 * Holds a collider's points, its edges as vectors, and its centre.
 */
using playground.code.ecs;
using UnityEngine;
using yaga.code.utils;

namespace yaga.code.game.utils
{
	public struct ColliderData
	{
		public Vector2[] Points;
		public Vector2[] Edges;
		public Vector2 Center;
	}
}
