/*
 * Whether a node finishes when its animation ends or after a set time.
 */
using UnityEngine;
using NodeCanvas.Framework;

namespace yaga.code.game.nodecanvas
{
	public enum FinishAfter
	{
		AnimationEnd, Time
	}
}
