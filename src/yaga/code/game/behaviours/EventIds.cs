using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// Event-id names that behaviours write as EventIds.X, some grouped by topic; each is the YagaEvents
    /// id of the same meaning.
    /// </summary>
    public static class EventIds
    {
        public const uint KILLED = YagaEvents.EntityKilled;
        public const uint CUTSCENE_ENDED = YagaEvents.CutsceneEnded;
        public const uint SWITCHING = YagaEvents.SwitchToggled;
        public const uint ENEMY_HIT = YagaEvents.Hit;
        public const uint APPLY_STATUS_EFFECT = YagaEvents.NewStatusEffect;
        public const uint COMBAT_MOVE_ENDED = YagaEvents.CombatMoveEnded;
        public const uint ANIMATION_CHANGE = YagaEvents.AnimationChanging;
        public const uint ANIM_EVENT = YagaEvents.AnimationEvent;
        public const uint ANIMATION_QUEUED = YagaEvents.QueueAnimation;
        public const uint ANIM_PLAY_DEFAULT = YagaEvents.PlayDefaultAnimation;
        public const uint ANIM_PLAY_CURRENT = YagaEvents.PlayCurrentAnimation;
        public const uint SKELETON_CHANGED = YagaEvents.SkeletonChanging;
        public const uint CAMERA_SHAKE = YagaEvents.ShakeCameraCustom;

        /// <summary>
        /// Interaction ids.
        /// </summary>
        public static class Interaction
        {
            public const uint INTERACTION = YagaEvents.InteractedWith;
        }

        /// <summary>
        /// Movement ids.
        /// </summary>
        public static class Movement
        {
            public const uint MOVEMENT_CHANGED = YagaEvents.PositionChanged;
        }

        /// <summary>
        /// Pathfinding ids.
        /// </summary>
        public static class Pathfinding
        {
            public const uint OBSTACLE_COLLIDER_BOUNDS = YagaEvents.UpdateGridForObject;
        }

        /// <summary>
        /// Fight ids.
        /// </summary>
        public static class Fight
        {
            public const uint ENEMY_DIED = YagaEvents.EntityKilled;
        }

        /// <summary>
        /// Combat animation ids.
        /// </summary>
        public static class CombatAnimation
        {
            public const uint CHANGE_ANIM = YagaEvents.AnimationChanging;
            public const uint ANIMATION_EVENT = YagaEvents.AnimationEvent;
        }

        /// <summary>
        /// Health ids.
        /// </summary>
        public static class Health
        {
            public const uint HEALTH_REGENERATION = YagaEvents.EntityHealthRegeneration;
        }

        /// <summary>
        /// Boss ids.
        /// </summary>
        public static class Boss
        {
            public const uint SHOW_BOSS_HEALTH_BAR = YagaEvents.ShowBossHealthBar;
        }

        /// <summary>
        /// Inventory ids.
        /// </summary>
        public static class Inventory
        {
            public const uint ITEM_RECEIVED = YagaEvents.ItemReceived;
        }
    }
}
