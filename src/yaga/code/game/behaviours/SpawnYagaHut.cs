/*
 * Prepares a hidden hut at the child "yaga_hut_pos" when references are gathered and drops it in
 * on the first SpawnYaga event. The coroutine waits one second, shows the hut, plays "fall" once
 * and queues a looping "idle" after it.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;
using System.Collections;
using yaga.code.engine.audio;

namespace yaga.code.game.behaviours
{
    class SpawnYagaHut : YagaBehaviour
    {
        public Entity YagaHutExterior;
        private Entity yagaHut;
        private bool landed = false;

        public SpawnYagaHut() { }

        public override void GetReferences()
        {
            base.GetReferences();

            var yagaHutTransform = transform.Find("yaga_hut_pos");
            yagaHut = YagaHutExterior.Spawn(yagaHutTransform.position);
            // Parented to this object and deactivated, so it stays hidden until the landing
            // sequence turns it on.
            yagaHut.transform.SetParent(transform);
            yagaHut.gameObject.SetActive(false);

            landed = false;
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            switch (eventId)
            {
                case YagaEvents.SpawnYaga:

                    if (!landed)
                    {
                        StartCoroutine(OnSpawnYaga());
                    }

                    break;

            }
        }

        IEnumerator OnSpawnYaga()
        {
            // landed is set before the wait, so SpawnYaga events arriving during that second start
            // no second coroutine.
            landed = true;
            yield return new WaitForSeconds(1f);

            yagaHut.gameObject.SetActive(true);
            yagaHut.PostSelfEvent(YagaEvents.AnimationChanging, new AnimationChangingEventArgs()
            {
                AnimationName = "fall",
                Loop = false
            });

            // Queued after the fall change, so idle follows when fall ends rather than replacing
            // it.
            yagaHut.PostSelfEvent(YagaEvents.QueueAnimation, new AnimationChangingEventArgs()
            {
                AnimationName = "idle",
                Loop = true
            });
        }
    }
}
