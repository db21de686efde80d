/*
 * Event payload carrying one YagaRoom as Room, the same shape as RoomRefEventArgs.
 */
using yaga.code.game.map_generation;

namespace yaga.code.engine {
    public class YagaRoomArgs : YagaEventArgs {
        public YagaRoom Room;
    }
}
