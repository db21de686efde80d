/*
 * A condition that passes if any entity tagged "ivan" faces toward the agent along the x axis. The
 * tagged entities are fetched once in OnInit and tested on each check.
 */
using System.Collections;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.components;
using yaga.code.game.utils;
using Behaviour = NodeCanvas.BehaviourTrees.BehaviourTree;

namespace yaga.code.game.nodecanvas.conditiontasks
{
    [Category("Yaga")]
    [Name("Ivan is looking at me")]
    [Icon("Yaga")]
    public class IvanIsFacingMe : ConditionTask
    {
        protected override string OnInit() {
            players = Globals.Instance.EntityStore.GetEntitiesWithTag("ivan");
            return base.OnInit();
        }

        IEnumerable<Entity> players;

        protected override bool OnCheck() {
            foreach (var player in players)
            {
                var ivan = player.GetComponent<MovementData>();
                // This compares the sign of the x offset from player to agent with the sign of
                // MovementData.Facing.x. For example, agent x=5, player x=2 and Facing.x=1 give +1
                // == +1, so true. Mathf.Sign returns 1 for 0, so a zero offset counts as positive.
                if (Mathf.Sign((agent.transform.position - player.transform.position).x) == Mathf.Sign(ivan.Facing.x))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
