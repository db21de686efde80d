/*
 * Progress stages with fixed values: Uninitialized 0, InProgress 1, Finished 2.
 */
using MoreLinq;
using playground.code.ecs;
using UnityEngine;
using yaga.code.utils;

namespace yaga.code.game.user_data.data
{
	public enum ProgressState
	{
		Uninitialized = 0,
		InProgress = 1,
		Finished = 2
	}
}
