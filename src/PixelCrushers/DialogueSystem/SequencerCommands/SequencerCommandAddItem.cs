/*
 * Gives the item in parameter 1 to the subject entity through the shared game actions, then ends
 * at once.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandAddItem : SequencerCommand
    {
        public void Start()
        {
            Transform subjectTransf = GetSubject(0);
            Entity subjectEntity = subjectTransf.GetComponent<Entity>();
            string itemID = GetParameter(1);

            // When no Globals instance exists the item is skipped, but the log line and Stop still
            // run.
            if (Globals.Instance)
                Globals.Instance.GameActions.AddItem(subjectEntity, itemID);

            if (DialogueDebug.logInfo) YagaDebug.Log("Yaga Dialogue: Remove item: " + itemID);

            Stop();
        }
    }
}
