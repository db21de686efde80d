/*
 * Calls LoadProperAnimSlots once globals are loaded, after the base handling. GetReferences only
 * defers to the base class.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.animation;
using Spine.Unity;
using Spine;
using yaga.code.game.utils;
using yaga.code.game.skins;
using yaga.code.game.components;
using static yaga.code.game.Strings;
using yaga.code.game.combat;

namespace yaga.code.game.behaviours
{
	class IvanEnemy : YagaBehaviour
	{
		public override void GetReferences()
		{
			base.GetReferences();
		}

		protected override void OnGlobalsLoaded()
		{
			base.OnGlobalsLoaded();
			LoadProperAnimSlots();
		}

		void LoadProperAnimSlots()
		{

		}
	}
}
