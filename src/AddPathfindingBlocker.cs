/*
 * Makes this object's 2D collider a pathfinding obstacle for as long as the object exists. Once
 * globals load, it enables the collider; on destroy, it disables it. Each change posts the
 * collider's bounds as a persistent OBSTACLE_COLLIDER_BOUNDS event, so listeners learn which area
 * to update.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.utils;

public class AddPathfindingBlocker : YagaBehaviour
{
    Collider2D obstacleCollider;

    public override void GetReferences()
    {
        base.GetReferences();

        obstacleCollider = GetComponent<Collider2D>();
    }

    protected override void OnGlobalsLoaded()
    {
        AddAsObstacle();
    }

    public override void OnDestroy()
    {
        RemoveAsObstacle();
    }

    void AddAsObstacle()
    {
        obstacleCollider.enabled = true;
        UpdatePathfinding();
    }

    void RemoveAsObstacle()
    {
        obstacleCollider.enabled = false;
        UpdatePathfinding();
    }

    void UpdatePathfinding()
    {
        var eventArgs = new ObstacleColliderBoundsEventArgs()
        {
            ColliderBounds = obstacleCollider.bounds
        };
        Globals.Instance.Events.PostPersistentEvent(YagaEvents.OBSTACLE_COLLIDER_BOUNDS, eventArgs);
    }
}
