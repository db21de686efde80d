/*
 * Destroys the player's equipped hammer and equipped tool, and follows each one with a weapon-lost
 * notification at the player's position. Then it ends at once.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game;
using yaga.code.game.enums;
using yaga.code.game.user_data.states;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    class SequencerCommandBreakWeapons : SequencerCommand
    {
        public void Start()
        {
            Entity playerEntity = GetSubject(0).GetComponent<Entity>();
            string brokenName;

            // Both weapons come from the current game's player inventory. The subject entity is
            // only passed to the destroy calls and supplies the notification position.
            PlayerState playerState = YagaGame.CurrentGame.Player;

            playerState.Inventory.DestroyEquipedHammer(playerEntity, out brokenName);
            Globals.Instance.GameActions.ShowNotification(playerEntity.transform.position, NotificationType.WeaponLost, 0f,
                LocalizedStrings.GetString("Inventory.LostHammer"));

            playerState.Inventory.DestroyEquipedTool(playerEntity, out brokenName);
            Globals.Instance.GameActions.ShowNotification(playerEntity.transform.position, NotificationType.WeaponLost, 0f,
                LocalizedStrings.GetString("Inventory.LostTool"));

            Stop();
        }

    }
}
