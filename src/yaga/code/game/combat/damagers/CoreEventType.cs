using yaga.code.engine;

namespace yaga.code.game.combat.damagers
{
    /// <summary>
    /// Event ids that projectile damagers cast from this enum; each member is the YagaEvents id it
    /// names.
    /// </summary>
    public enum CoreEventType : uint
    {
        StunnedEvent = YagaEvents.StunnedEvent,
        PushedBackEvent = YagaEvents.PushbackEvent,
        HookHitEvent = YagaEvents.HookHit,
        HookStunTargetEvent = YagaEvents.HookStunedTarget,
        AnimationChangingEvent = YagaEvents.AnimationChanging,
        CameraShakeEvent = YagaEvents.ShakeCameraCustom,
    }
}
