/*
 * Action that picks a point around a chosen centre and writes it to a blackboard Vector2. The
 * centre is the agent, a given Transform, or the spawn point recorded at init. The search uses
 * MinDistance and MaxDistance and is handed to YagaPhysics.GetValidTargetPointInArea. When no
 * point is found, the task fails and Result is left untouched.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas
{
    [Icon("yaga")]
    [Name("Generate Position Around", 0)]
    [Category("Yaga")]
    public class GenerateRandomPosition : ActionTask<Transform> 
    {
        public enum RandomPositionCenterType
        {
            Self,
            Transform,
            SpawnPoint,
        }
        public RandomPositionCenterType CenterType = RandomPositionCenterType.Self;
        public float MinDistance;
        public float MaxDistance;
        public BBParameter<Transform> CenterTransform;
        
        [RequiredField]
        public BBParameter<LayerMask> CollisionLayer;
        [BlackboardOnly]
        public BBParameter<Vector2> Result;

        private Vector2 _spawnPoint;
        
        protected override string info => $"Generate Position Around {CenterType}";

        protected override string OnInit()
        {
            if (CenterType == RandomPositionCenterType.SpawnPoint)
            {
                // The spawn point is captured once, in OnInit, so later movement of the agent
                // doesn't shift this centre. It is recorded only when CenterType is SpawnPoint at
                // init time.
                _spawnPoint = agent.transform.position;
            }
            return base.OnInit();
        }

        protected override void OnExecute()
        {
            base.OnExecute();

            // A Transform centre with no assigned value falls back to the agent's position, as
            // does any unlisted CenterType.
            var center = CenterType switch
            {
                RandomPositionCenterType.Self => (Vector2)agent.transform.position,
                RandomPositionCenterType.Transform => (Vector2)(CenterTransform != null && CenterTransform.value != null
                    ? CenterTransform.value.position
                    : agent.transform.position),
                RandomPositionCenterType.SpawnPoint => _spawnPoint,
                _ => (Vector2)agent.transform.position
            };

            if (YagaPhysics.GetValidTargetPointInArea(center,
                MinDistance, MaxDistance,
                0.5f,
                CollisionLayer.value, out var position))
            {
                Result.value = position;
                EndAction(true);
            }
            else
            {
                EndAction(false);
            }
        }
    }
}
