/*
 * Builds weapon data from an id and a shaft string, then adds it to the current game's player
 * inventory for the subject entity.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.user_data;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandAddWeapon : SequencerCommand
    {
        public void Start()
        {
            Transform subject = GetSubject(0);
            Entity entity = subject.GetComponent<Entity>();
            string weaponID = GetParameter(1);
            string weaponShaft = GetParameter(2);
            // Parameter 3 decides whether the new weapon is equipped right away.
            bool equip = GetParameterAsBool(3);

            WeaponData weaponData = new WeaponData(weaponID, weaponShaft);
            YagaGame.CurrentGame.Player.Inventory.AddWeapon(entity, weaponData, equip);

            Stop();
        }
    }
}
