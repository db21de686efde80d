/*
 * Asks the vendor subject to duplicate an item for the buyer subject, using the item id and count
 * from parameters 2 and 3. It then refreshes the dialogue's response menu and ends.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours.dialogue.actors;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandDuplicateItem : SequencerCommand
    {
        private Vendor vendor;
        private Entity buyer;
        private string itemID;
        private int duplicationNo;

        public void Start()
        {
            vendor = GetSubject(0).GetComponent<Vendor>();
            buyer = GetSubject(1).GetComponent<Entity>();
            itemID = GetParameter(2);
            duplicationNo = GetParameterAsInt(3);

            // If either subject lacks the needed component, a warning is logged and the command
            // ends without duplicating.
            if(vendor == null || buyer == null)
            {
                YagaDebug.LogWarning("SequencerCommandDuplicateItem: Invalid vendor and buyer");
                Stop();
                return;
            }

            vendor.DuplicateItem(vendor, buyer, itemID, duplicationNo);
            // Refreshes the response menu that is shown after the change.
            DialogueManager.UpdateResponses();
            Stop();
        }
    }
}
