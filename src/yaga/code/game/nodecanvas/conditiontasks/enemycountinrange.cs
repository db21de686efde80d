/*
 * A condition that counts entities tagged "enemy" that have CurrentWillpower above 0, lie within
 * Range of the agent and, when UseTagsToGetEnemy is set, pass HasAllTags(EnemyTags). It passes
 * while that count stays below MaxCount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;
using Behaviour = NodeCanvas.BehaviourTrees.BehaviourTree;

namespace yaga.code.game.nodecanvas.conditiontasks
{

    [Category("Yaga")]
    [Icon("Yaga")]
    [Name("Enemy count in range")]
    public class EnemyCountInRange : ConditionTask
	{
		IEnumerable<Entity> enemies;

		public BBParameter<float> Range;
		public bool UseTagsToGetEnemy;
		public string[] EnemyTags;
		public int MaxCount;

        protected override string OnInit()
		{
			enemies = Globals.Instance.EntityStore.GetEntitiesWithTag("enemy");

			return base.OnInit();
        }

        protected override bool OnCheck()
		{
			int count = 0;

			foreach (var e in enemies)
			{
				var stats = e.GetComponent<CharacterStats>();
				var distance = YagaMath.IsometricDistanceHack(e.transform.position, agent.transform.position);

				// Unlike EnemiesAreInRange, an entity at distance 0 is counted here.
				if (stats && stats.CurrentWillpower > 0 && distance < Range.value)
				{
					if (!UseTagsToGetEnemy || UseTagsToGetEnemy && e.HasAllTags(EnemyTags))
					{
						count++;
                    }
				}
			}

			// With MaxCount 2, one qualifying enemy returns true and two return false. A MaxCount
			// of 0 never passes.
			return count < MaxCount;
        }
    }
}
