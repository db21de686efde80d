/*
 * Event payload with the sending entity and the gifted item's id.
 */
namespace yaga.code.engine {
    public class GiftReceivedArgs : YagaEventArgs {
        public Entity SenderEntity;
        public string ItemId;
    }
}
