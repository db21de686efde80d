/*
 * Actor that, when a conversation sends a command containing "disappear", waits half a second and
 * spawns a vanish effect. If the effect spawned it waits another half second, then disables its
 * entity and destroys its own object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.enums;
using yaga.code.game.map_generation;
using yaga.code.game.user_data.states;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors
{

    internal class WeddingTzar : YagaComponent, ITriggeredActor
    {
        public GameObject DisappearVFX;

        IEnumerator GoAway()
        {
            yield return new WaitForSeconds(0.5f);

            var vfx = DisappearVFX.SpawnAsVFX(transform);
            if (vfx != null)
                yield return new WaitForSeconds(0.5f);
            Entity myEntity = GetComponent<Entity>();
            myEntity.DisableEntity();
            Destroy(transform.gameObject);
        }

        public void Trigger(params string[] parameters)
        {
            if (parameters[0].Contains("disappear"))
            {
                StartCoroutine(GoAway());
            }

        }
    }

}
