/*
 * Camera shake strengths, from Tiny at zero up to Large at three.
 */
using Cinemachine;
using yaga.code.utils;
using UnityEngine;

namespace yaga.code.game.utils
{
	public enum ShakeType
	{
		Tiny,
		Small,
		Medium,
		Large
	}
}
