/*
 * On the "Peak" animation event of a wave, spawns a "Circular" damager at the wave's position and
 * configures it with attack values from SourceEntity and this object's Damager. It then asks
 * DMGStuhaWave to push the player within the damager's circle radius. SourceEntity and
 * DMGStuhaWave must be assigned before that event, since both are used without checks.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

public class StuhacWaveBehaviour : YagaBehaviour
{
  public LayerMask TargetLayer;
  public int Index;

  [HideInInspector]
  public DMG_StuhacWave DMGStuhaWave;
  [HideInInspector]
  public Entity SourceEntity;

  protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
  {
    if (eventId == (uint)YagaEventType.ANIMATION_EVENT)
    {
      AnimationEventArgs _eventArgs = eventArgs as AnimationEventArgs;

      if (_eventArgs.AnimationEvent == "Peak")
      {
        //Spawn damager
        DamagerID prefab = Globals.Content.Damagers.GetById("Circular");

        DamagerID newDamager = prefab.Spawn<DamagerID>(transform);
        newDamager.transform.position = transform.position;

        var atkScript = newDamager.GetComponent<DamagerAttackScript>();
        var damager = GetComponent<Damager>();
        AttackValues attackValues = CombatRules.ComputeAttackValues(SourceEntity, damager);
        atkScript.SetProperties(damager.DamagerData, attackValues, new CombatMoveInstanceData(), 1f);
        atkScript.Configure(SourceEntity, new CombatMoveData(), Vector2.zero, TargetLayer);

        //Push player
        DMGStuhaWave.TryPushPlayer(transform.position, damager.DamagerData.CircleRadius);
      }
    }

    // The base handler runs after the wave's own handling, for every event id.
    base.OnSelfEvent(eventId, eventArgs);
  }
}
