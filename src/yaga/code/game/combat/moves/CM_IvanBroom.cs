/*
 * Stores the player's currently equipped tool in secondaryWeapon at the start of each move, after
 * the base start behaviour.
 */
using yaga.code.game.combat.datatypes;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
	public class CM_IvanBroom : CombatMoveScript
	{
		private Weapon secondaryWeapon;

		public override void OnCombatMoveStart()
		{
			base.OnCombatMoveStart();
			secondaryWeapon = YagaGame.CurrentGame.Player.Inventory.EquippedTool;
		}
	}
}
