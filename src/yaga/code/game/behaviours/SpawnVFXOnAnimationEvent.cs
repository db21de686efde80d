/*
 * Spawns pooled effect prefabs when listed Spine animation events fire. GetReferences caches
 * MovementData and preloads one pooled copy of each prefab. Every AnimationEvent is then checked
 * against each VFXAnimationEvent entry, and each entry that matches both animation and event name
 * spawns its prefab at this object's position.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.components;
using Spine.Unity;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    class SpawnVFXOnAnimationEvent : YagaBehaviour
    {
        public VFXAnimationEvent[] VFXs;
        private MovementData movementData;

        public SpawnVFXOnAnimationEvent() { }

        void Awake()
        {
        }

        public override void GetReferences()
        {
            base.GetReferences();

            movementData = GetComponent<MovementData>();

	        foreach (var vfx in VFXs)
	        {
		        vfx.VFXPrefab.PreloadInObjectPool(1);
	        }
		}

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            switch (eventId)
            {
                case YagaEvents.AnimationEvent:
                    AnimationEventArgs args = eventArgs as AnimationEventArgs;
                    OnAnimationEvent(args);
                    break;
            }
        }

        private void OnAnimationEvent(AnimationEventArgs args)
        {
            // Entries are not exclusive: two entries with the same animation and event both spawn.
            foreach (var vfx in VFXs)
            {
                if(vfx.AnimationName == args.AnimationName && vfx.EventName == args.AnimationEvent)
                {
                    SpawnVFX(vfx.VFXPrefab);
                }
            }
        }

        void SpawnVFX(GameObject vfxPrefab)
        {
            GameObject vfx = vfxPrefab.Spawn(transform.position);

            VFXBehaviour vfxBehaviour = vfx.GetComponent<VFXBehaviour>();
            // The effect needs VFXBehaviour, IsometricObject and Entity components. It gets this
            // object's movement data and this transform as its isometric Target. It also copies
            // this object's scale, so an x scale of -1 mirrors it too, and plays its default
            // animation at time scale 1.
            vfxBehaviour.SetPlayerMovementData(movementData);
            var isometricObject = vfx.GetComponent<IsometricObject>();
            isometricObject.Target = transform;
            vfx.transform.localScale = transform.localScale;

            Entity vfxEntity = vfx.GetComponent<Entity>();
            vfxEntity.PostSelfEvent(YagaEvents.PlayDefaultAnimation, new AnimationChangingEventArgs()
            {
                TimeScale = 1f
            });
        }
    }


    [System.Serializable]
    class VFXAnimationEvent
    {
        [SpineAnimation]
        public string AnimationName;
        [SpineEvent]
        public string EventName;
        public GameObject VFXPrefab;
    }
}
