/*
 * Item effect that, when picked up, adds its configured WeaponData to the current game's player
 * inventory for the picking entity.
 */
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.scriptableobjects;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;

namespace yaga.code.game.items {
	internal class ItemEffectAddWeapon : ItemEffect {
		public WeaponData WeaponData;

		public override void OnPickUp(engine.Entity targetEntity) {
			base.OnPickUp(targetEntity);

			var inventory = YagaGame.CurrentGame.Player.Inventory;

			inventory.AddWeapon(targetEntity, WeaponData, false);
		}
	}
}
