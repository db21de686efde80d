/*
 * Equips the player's tool whose id is in parameter 1 for the subject entity, unless that tool is
 * already equipped, then ends at once.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandEquipWeapon : SequencerCommand
    {
        public void Start()
        {
            Transform subject = GetSubject(0);
            Entity entity = subject.GetComponent<Entity>();
            string itemName = GetParameter(1);

            // Comparing ids first skips the lookup and re-equip when nothing would change.
            if (YagaGame.CurrentGame.Player.Inventory.EquippedTool.Id != itemName)
            {
                Weapon weapon = YagaGame.CurrentGame.Player.Inventory.GetTool(itemName);
                YagaGame.CurrentGame.Player.Inventory.EquipWeapon(entity, weapon);
            }

            Stop();
        }
    }
}
