/*
 * A tornado that pulls the first player towards its centre each update and starts dying after
 * Lifetime seconds of game time. Initialize subscribes to that player's entity events to track the
 * "IvanDodge" move, and the pull is suspended while that move runs. OnDestroy removes the
 * subscription. When the appear animation completes, the tornado enables its state, behaviour tree
 * and movement and spawns a circular damager.
 */
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
  internal class StuhacTornadoBehaviour : YagaBehaviour
  {
    public LayerMask TargetLayer;
    public string AppearAnim = "appear";
    public string RunAnim = "idle";
    public string DeathAnim = "death";
    public float Lifetime = 6f;
    public float TornadoEffectRadius = 5f;
    public AnimationCurve AttractionCurve;
    public float AttractionScale = 1f;
    
    /// <summary>
    /// Game time accumulated over updates, compared against Lifetime.
    /// </summary>
    private float timelapse = 0f;
    /// <summary>
    /// Set once, so the death move starts only a single time even though updates continue.
    /// </summary>
    private bool isDuringDeath = false;

    private bool isPlayerDodging = false;

    public override void Initialize()
    {
      isPlayerDodging = false;
      Globals.Instance.CurentGameState.Players[0].Entity.RegisterForEvents(OnPlayerEvents);
    }

    public override void OnDestroy()
    {
      Globals.Instance.CurentGameState.Players[0].Entity.UnregisterFromEvents(OnPlayerEvents);
    }

    private void OnPlayerEvents(uint eventId, YagaEventArgs eventArgs)
    {
      if (eventId == (uint)YagaEventType.COMBAT_MOVE_STARTED)
      {
        CombatMoveEventArgs args = eventArgs as CombatMoveEventArgs;

        if (args.Settings.Name == "IvanDodge")
        {
          // Dodge start is matched on the move's settings name and dodge end on the ended args'
          // Name; an end event carrying another args type fails the null check and is ignored.
          isPlayerDodging = true;
        }
      }

      else if (eventId == (uint)YagaEventType.COMBAT_MOVE_ENDED)
      {
        CombatMoveEndedEventArgs args = eventArgs as CombatMoveEndedEventArgs;

        if (args != null && args.Name == "IvanDodge") isPlayerDodging = false;
      }
    }

    public override void OnUpdate()
    {
      base.OnUpdate();

      timelapse += YagaTime.GetElapsedGameTime(entity);

      if (!isDuringDeath && timelapse >= Lifetime)
      {
        isDuringDeath = true;
        CombatMoves combatMove = GetComponent<CombatMoves>();
        // The death move runs with an empty target layer, and the pull below keeps acting after it
        // starts.
        if (combatMove) combatMove.ExecuteCombatMove("StuhacTornadoDeath", DeathAnim, new LayerMask(), null, true);
      }

      ApplyTornadoEffect();
    }

    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
    {
      base.OnSelfEvent(eventId, eventArgs);

      if (eventId == (uint)YagaEventType.ANIMATION_EVENT)
      {
        AnimationEventArgs _eventArgs = eventArgs as AnimationEventArgs;

        if(_eventArgs.AnimationName == AppearAnim && _eventArgs.AnimationEvent == "Complete")
        {
          //Enable stuff
          GetComponent<CharacterState>().enabled = true;
          GetComponent<BehaviourTreeOwner>().enabled = true;
          entity.MovementEnable(true);

          //Add damager
          SpawnDamager();
        }
      }
    }

    void SpawnDamager()
    {
      DamagerID prefab = Globals.Content.Damagers.GetById("Circular");
      
      DamagerID newDamager = prefab.Spawn<DamagerID>(transform);
      newDamager.transform.position = transform.position;

      var atkScript = newDamager.GetComponent<DamagerAttackScript>();
      var damager = GetComponent<Damager>();
      AttackValues attackValues = CombatRules.ComputeAttackValues(entity, damager);
      atkScript.SetProperties(damager.DamagerData, attackValues, new CombatMoveInstanceData(), 1f);
      atkScript.Configure(entity, new CombatMoveData(), Vector2.zero, TargetLayer);
    }

    private void ApplyTornadoEffect()
    {
      float distance = Vector2.Distance(Globals.Instance.CurentGameState.Players[0].transform.position, transform.position);

      // No pull is applied within 0.1 units of the centre, at or beyond TornadoEffectRadius, or
      // during a dodge.
      if (distance < TornadoEffectRadius && distance > .1f && !isPlayerDodging)
      {
        // The curve is sampled by closeness: 0 at the edge, 1 at the centre. With radius 5 and
        // distance 2 it reads AttractionCurve at 0.6, then multiplies by AttractionScale.
        float forceMultiplier = AttractionCurve.Evaluate((TornadoEffectRadius - distance) / TornadoEffectRadius) * AttractionScale;

        Vector2 direction = (transform.position - Globals.Instance.CurentGameState.Players[0].transform.position).normalized * forceMultiplier;

        // The offset is scaled by this frame's game time, so the pull acts as a speed rather than
        // a fixed step per frame.
        Globals.Instance.CurentGameState.Players[0].transform.position += (Vector3)direction * YagaTime.GetElapsedGameTime(entity);
      }
    }
  }
}
