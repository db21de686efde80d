/*
 * Several names here share an id with names elsewhere, so one post reaches listeners under any of
 * them. Hit equals DamageDoneOnTargetEvent.ID and YagaEventId.OnHit. Stunned and Pushback match
 * YagaEvent's, and TriggerDeathDialogue equals EnableBossDialogue.ID.
 */
using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// Names for the character event ids that character state and buffs use; each is the YagaEvents id
    /// of the same meaning.
    /// </summary>
    public static class CharacterEvents
    {
        public const uint TriggerDeathDialogue = YagaEvents.EnableBossDialogue;
        /// <summary>
        /// This is the same id as YagaEvent.PlayerOutOfStamina.
        /// </summary>
        public const uint Tired = YagaEvents.TiredStarted;
        public const uint Charged = YagaEvents.ChargedStarted;
        public const uint StateRemoved = YagaEvents.StateEnded;
        public const uint StartFlying = YagaEvents.StartFlying;
        public const uint EndFlying = YagaEvents.EndFlying;
        public const uint UndergroundEnabled = YagaEvents.Underground;
        public const uint StartDodge = YagaEvents.StartDodge;
        public const uint EndDodge = YagaEvents.EndDodge;
        /// <summary>
        /// StartDeflecting and EndDeflecting are the ids of CharacterStateEvents.ENABLE_DEFLECTION
        /// and DISABLE_DEFLECTION, so deflection toggled by buffs reaches listeners on these names.
        /// </summary>
        public const uint StartDeflecting = YagaEvents.StartDeflecting;
        public const uint EndDeflecting = YagaEvents.EndDeflecting;
        public const uint AddShieldDash = YagaEvents.AddShieldDash;
        public const uint Hit = YagaEvents.Hit;
        public const uint Stunned = YagaEvents.StunnedEvent;
        public const uint Pushback = YagaEvents.PushbackEvent;
        public const uint RemoveStun = YagaEvents.RemoveStunState;
        public const uint Feared = YagaEvents.FearedEvent;
        /// <summary>
        /// This is the same id as YagaEventId.OnPoisioneEffectApply.
        /// </summary>
        public const uint StatusEffect = YagaEvents.NewStatusEffect;
        public const uint Collision = YagaEvents.CollisionEvent;
        public const uint Parryable = YagaEvents.ParryableEvent;
        /// <summary>
        /// ENEMY_HIT carries the HasKilledOther id, not Hit.
        /// </summary>
        public const uint ENEMY_HIT = YagaEvents.HasKilledOther;
        /// <summary>
        /// This is the same id as YagaEvent.PlayerLostGuard.
        /// </summary>
        public const uint Stagger = YagaEvents.StaggeredEvent;
        public const uint ENEMY_KILL = YagaEvents.HasKilledEnemy;
        public const uint ByPassStagger = YagaEvents.ByPassStagger;
        public const uint ShieldDash = YagaEvents.ShieldDash;
        public const uint HurtboxChanged = YagaEvents.HurtboxChanged;
        public const uint CollidersChanged = YagaEvents.CollidersChanged;
        public const uint InvisibilityEnabled = YagaEvents.InvisibilityEnabled;
    }
}
