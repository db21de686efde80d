/*
 * Holds two spawn helpers. SpawnOnAnimationEvent spawns a prefab whenever an animation event with
 * a given name fires. SpawnOnDeath spawns copies of a prefab where the entity is destroyed.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    [RequireComponent (typeof(AnimationPlayback))]
    public class SpawnOnAnimationEvent : YagaBehaviour
    {
        public string eventName;
        public GameObject SpawnPrefab;
        public Transform SpawnPosition;

        public SpawnOnAnimationEvent () {}

        public override void GetReferences()
        {
            // With no SpawnPosition assigned, spawns use this object's own transform.
            if (SpawnPosition == null)
            {
                SpawnPosition = this.transform;
            }
        }

        protected override void OnSelfEvent (uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent (eventId, eventArgs);
            switch (eventId)
            {
                case YagaEvents.AnimationEvent:
                    var anim = eventArgs as AnimationEventArgs;
                    // Only the event name is compared, so the same event name in any animation
                    // triggers a spawn.
                    if (anim.AnimationEvent == eventName)
                    {
                        // Spawns at SpawnPosition's position.
                        SpawnPrefab.Spawn(SpawnPosition.position);
                    }
                    break;
            }
        }
    }

    public class SpawnOnDeath : YagaBehaviour
    {
        public GameObject SpawnPrefab;
        public int ClonesNumber = 2;

        public SpawnOnDeath() { }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            switch (eventId)
            {
                case YagaEvents.Destroyed:
                    // The default of 2 spawns two copies at the same position; zero or a negative
                    // count spawns none.
                    for(int i = 0; i < ClonesNumber; i++)
                    {
                        SpawnPrefab.Spawn(transform.position);

                    }        
                    break;
            }
        }
    }

}
