/*
 * Streams a level's rooms in and out around Ivan. On each update, every RoomCenter on Level or its
 * children is activated when its Center is strictly closer than DistanceToRoom to Ivan, and
 * deactivated otherwise.
 */
using UnityEngine;
using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    internal class LevelEnabler : YagaBehaviour
    {
        public GameObject Level;
        public GameObject Ivan;
        public float DistanceToRoom;

        private RoomCenter[] rooms;

        public override void GetReferences()
        {
            base.GetReferences();

            // Collected once. GetComponentsInChildren skips inactive objects by default, so rooms
            // already inactive at this point are never managed.
            rooms = Level.transform.GetComponentsInChildren<RoomCenter>();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            foreach (var room in rooms)
            {
                var dist = Vector2.Distance(room.Center, Ivan.transform.position);
                if (dist < DistanceToRoom)
                {
                    room.gameObject.SetActive(true);
                }
                else
                {
                    room.gameObject.SetActive(false);
                }
            }
        }
    }
}
