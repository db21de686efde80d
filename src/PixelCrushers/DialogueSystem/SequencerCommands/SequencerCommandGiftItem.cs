/*
 * Hands an item from the first subject to the second through the trade animation stack, starting
 * at the giver's position. Then it posts a persistent shopping-succeeded event and ends at once.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandGiftItem : SequencerCommand
    {
        private Entity sourceActorEntity;
        private Entity destinationActorEntity;
        private string itemId;
        private bool forceSaveAfterGifting;

        public void Start()
        {
            sourceActorEntity = GetSubject(0).GetComponent<Entity>();
            destinationActorEntity = GetSubject(1).GetComponent<Entity>();
            itemId = GetParameter(2);
            forceSaveAfterGifting = GetParameterAsBool(3);

            // Parameter 3 is forwarded as the force-save flag.
            Globals.Instance.TradeAnimationsStackController.GiftItem(itemId, sourceActorEntity.transform.position, sourceActorEntity.Id, destinationActorEntity.Id,  forceSaveAfterGifting);
            Globals.Instance.Events.PostPersistentEvent((uint)DaemonEvent.Shopping_Succeeded, null);

            Stop();
        }
    }
}
