/*
 * A condition that passes when at least one entity tagged "enemy" has a CharacterStats with
 * CurrentWillpower above 0 and is within Range of the agent by YagaMath.IsometricDistanceHack.
 * When UseTagsToGetEnemy is set, the entity must also pass HasAllTags(EnemyTags). The tagged set
 * is fetched once in OnInit and walked on each check.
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
    [Name("Enemies are in range")]
    public class EnemiesAreInRange : ConditionTask
	{
		IEnumerable<Entity> enemies;

		public BBParameter<float> Range;
		public bool UseTagsToGetEnemy;
		public string[] EnemyTags;

        protected override string OnInit()
		{
			enemies = Globals.Instance.EntityStore.GetEntitiesWithTag("enemy");

			return base.OnInit();
        }

        protected override bool OnCheck()
		{
			foreach (var e in enemies)
			{
				var stats = e.GetComponent<CharacterStats>();
				var distance = YagaMath.IsometricDistanceHack(e.transform.position, agent.transform.position);

				// Entities without CharacterStats, and entities at a distance of exactly 0, are
				// skipped.
				if (stats && stats.CurrentWillpower > 0 && distance != 0f && distance < Range.value)
				{
					// This reads as !UseTagsToGetEnemy || HasAllTags(EnemyTags), because && binds
					// tighter than ||.
					if (UseTagsToGetEnemy && e.HasAllTags(EnemyTags) || !UseTagsToGetEnemy)
					{
						return true;
                    }
				}
			}

			return false;
		}
	}
}
