/*
 * Wolf actor driven by conversation commands. "ally" enables its character state, movement and
 * behaviour tree, and "die" plays the violent death animation and moves the object to the Default
 * layer. Other commands are ignored.
 */
using Spine.Unity;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors
{

    public class WoundedWolf : YagaBehaviour, ITriggeredActor
    {
        private SkeletonAnimation skeleton;

        private void Start()
        {
            skeleton = GetComponent<SkeletonAnimation>();
        }
        public void Trigger(params string[] parameters)
        {
            // Exact, case-sensitive matches on the first parameter, unlike the substring checks
            // used by other actors.
            var command = parameters[0];
            switch (command)
            {
                case "ally":
                    this.GetComponent<CharacterState>().enabled = true;
                    this.entity.MovementEnable(true);
                    this.GetComponent<NodeCanvas.BehaviourTrees.BehaviourTreeOwner>().enabled = true;
                    break;
                case "die":
                    YagaEventsHelper.ChangeAnimation(this.entity, "npc_death_violent");
                    this.entity.gameObject.layer = LayerMask.NameToLayer("Default");
                    break;

            }
        }
    }

}
