/*
 * Two libraries using the base library's default behavior: one for damager effects and one for VFX
 * game objects.
 */
using System;
using UnityEngine;
using yaga.code.game.combat.datatypes;

namespace yaga.code.game.scriptableobjects
{
	[Serializable]
	public class DamagerEffectsLibrary : ContentTypeLibrary<DamagerEffect>
	{
		
	}

	[Serializable]
	public class VFXLibrary : ContentTypeLibrary<GameObject>
	{
		
	}
}
