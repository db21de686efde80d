/*
 * A condition that passes when any entity tagged "ivan" is closer to the agent than Range,
 * measured by YagaMath.IsometricDistanceHack. The tagged entities are gathered once in OnInit, and
 * the first match ends the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas.conditiontasks
{
    using yaga.code.engine;
    using behaviour = NodeCanvas.BehaviourTrees.BehaviourTree;

    [Category("Yaga")]
    [Name("Ivan is in range")]
    [Icon("Yaga")]
    public class IvanIsInRange : ConditionTask
    {
        protected override string OnInit()
        {
            players = Globals.Instance.EntityStore.GetEntitiesWithTag("ivan");
            return base.OnInit();
        }
        
        IEnumerable<Entity> players;
        public BBParameter<float> Range;

        protected override bool OnCheck()
        {
            foreach (var player in players)
            {
                var distance = YagaMath.IsometricDistanceHack(player.transform.position, this.agent.transform.position);

                // The comparison is strict, so a player exactly at Range is out of range. With no
                // tagged entities the check fails.
                if (distance < this.Range.value)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
