/*
 * Drives one boss spike through its animation events. At the "Peak" of the appear animation it
 * spawns a circular damager and enables its collider as a pathfinding obstacle. When appearing
 * completes, it loops the idle animation. When the death animation starts, it stops being an
 * obstacle. Each obstacle change is posted as an OBSTACLE_BOUNDS_CHANGED event carrying the
 * collider's bounds.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
  public class StuhacBossSpikeBehaviour : YagaBehaviour
  {
    public LayerMask TargetLayer;
    public string AppearAnim = "appear";
    public string IdleAnim = "idle";
    public string DeathAnim = "death";

    [HideInInspector]
    public StuhacBossBehaviour ParentBoss;

    Collider2D obstacleCollider;

    public override void GetReferences()
    {
      base.GetReferences();
      obstacleCollider = GetComponent<Collider2D>();
    }

    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
    {
      base.OnSelfEvent(eventId, eventArgs);

      if (eventId == (uint)YagaEventType.ANIMATION_EVENT)
      {
        AnimationEventArgs _eventArgs = eventArgs as AnimationEventArgs;

        // Events are matched on both animation name and event name, so events from other
        // animations are ignored.
        if (_eventArgs.AnimationName == AppearAnim && _eventArgs.AnimationEvent == "Peak")
        {
          SpawnDamager();
          AddAsObstacle();
        }
        else if (_eventArgs.AnimationName == AppearAnim && _eventArgs.AnimationEvent == "Complete")
        {
          YagaEventsHelper.ChangeAnimation(entity, IdleAnim, true);
        }
        else if (_eventArgs.AnimationName == DeathAnim && _eventArgs.AnimationEvent == "Start")
        {
          // Pathfinding is refreshed on death start, after the collider is disabled.
          RemoveAsObstacle();
        }
      }
    }

    void SpawnDamager()
    {
      // The damager's attack values come from this spike's own entity and Damager, and it is
      // configured to hit only TargetLayer.
      DamagerID prefab = Globals.Content.Damagers.GetById("Circular");

      DamagerID newDamager = prefab.Spawn<DamagerID>(transform);
      newDamager.transform.position = transform.position;

      var atkScript = newDamager.GetComponent<DamagerAttackScript>();
      var damager = GetComponent<Damager>();
      AttackValues attackValues = CombatRules.ComputeAttackValues(entity, damager);
      atkScript.SetProperties(damager.DamagerData, attackValues, new CombatMoveInstanceData(), 1f);
      atkScript.Configure(entity, new CombatMoveData(), Vector2.zero, TargetLayer);
    }

    void AddAsObstacle()
    {
      //Start colliding
      obstacleCollider.enabled = true;
      // Bounds are read after the collider is enabled, so the posted area is the spike's actual
      // footprint.
      UpdatePathfinding();
    }

    void RemoveAsObstacle()
    {
      // Bounds are read first because a disabled collider reports empty bounds.
      Bounds bounds = obstacleCollider.bounds;
      //Stop colliding
      obstacleCollider.enabled = false;
      Globals.Instance.Events.PostPersistentEvent(
          (uint)YagaEventType.OBSTACLE_BOUNDS_CHANGED,
          new ObstacleColliderBoundsEventArgs()
          {
            ColliderBounds = bounds
          });
    }

    void UpdatePathfinding()
    {
      Globals.Instance.Events.PostPersistentEvent(
          (uint)YagaEventType.OBSTACLE_BOUNDS_CHANGED,
          new ObstacleColliderBoundsEventArgs()
          {
            ColliderBounds = obstacleCollider.bounds
          });
    }
  }
}
