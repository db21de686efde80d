/*
 * Persistent-event task that announces an item spawn with its id, position, animation and
 * direction. A nested self-event task posts a Barrier event with no arguments to its Entity agent.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;

namespace yaga.code.game.nodecanvas
{
    [Category("Yaga/Gameplay")]
    [Name("Spawn Item")]
    public class SpawnItem : PostPersistentEvent
    {
        public BBParameter<string> ItemId;
        public BBParameter<Vector3> Position;
        public string Animation;
        public bool RandomDirection;
        public BBParameter<Vector2> Direction;

        protected override string info => $"Spawn Item: <b>{ItemId}</b>";

        protected override bool PrepareEvent()
        {
            eventId = (uint)EntityEvents.ItemSpawned;
            // With RandomDirection set, the Direction parameter is ignored and a random normalized
            // vector is drawn; otherwise the blackboard Direction is sent unchanged.
            eventArgs = new ItemSpawnedEventArgs()
            {
                ItemId = ItemId.value,
                Position = Position.value,
                Direction = RandomDirection ? Random.insideUnitCircle.normalized : Direction.value,
                Animation = Animation
            };
            return true;
        }
        
        [Category("Yaga/Gameplay")]
        [Name("Remove Barrier")]
        public class RemoveBarrier : PostSelfEvent
        {
            protected override string info => $"Remove Barrier";

            protected override void PrepareEvent()
            {
                eventId = (uint)EntityEvents.Barrier;
                // No payload is sent; the event id alone carries the request.
                eventArgs = null;
            }
        }
    }
}
