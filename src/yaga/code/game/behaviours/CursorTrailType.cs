/*
 * Chooses whether a cursor trail is straight or a circle, Straight being zero.
 */
using UnityEngine;
using Rewired;
using DG.Tweening;
using yaga.code.utils;

namespace yaga.code.game.behaviours
{
	public enum CursorTrailType
	{
		Straight = 0,
		Circle
	}
}
