/*
 * Payload types for entity events: YagaEventArgs is an empty base, and each subclass carries
 * public, mutable fields for one kind of notification, such as hit results, pushback, animation
 * and graphics changes, combat move requests and level generation output. None holds logic; a
 * receiver gets the base type, as YagaBehaviour.OnSelfEvent does, and must cast to the subclass it
 * expects. Fields with initialisers keep those defaults when a sender leaves them unset in an
 * object initialiser.
 */
using System.Collections.Generic;
using UnityEngine;

namespace yaga.code.engine
{
    public class YagaEventArgs
    {
    }

    public class ButtonChangeEventArgs : YagaEventArgs
    {
        public string newButtonTextKey;
        public Sprite newButtonSprite;
    }

    public class AnimationEventArgs : YagaEventArgs
    {
        public string AnimationName;
        public string AnimationRawName;
        public string AnimationEvent;
        public float FloatParam;
        public int IntParam;
        public string StringParam;
    }

    public class MinimapIconEventArgs : YagaEventArgs
    {
        public Vector3 position;
        public yaga.code.game.enums.MinimapIconType iconType;
    }

    public class NewAudioListenerEventArgs : YagaEventArgs
    {
        public int EntityId;
    }

    public class SkazkaLevelExitEventArgs : YagaEventArgs
    {
        public yaga.code.game.scriptable_objects.narrative.ChapterDefinition ChapterData;
        public string LoadingScreen;
    }

    public class ReputationModEventArgs : YagaEventArgs
    {
        public int EntityId;
        public string ReputationId;
        public int Value;
    }

    public class TraitReceivedEventArgs : YagaEventArgs
    {
        public int EntityId;
        public string TraitName;
    }

    public class NewWeaponReceivedEventArgs : YagaEventArgs
    {
        public int EntityId;
        public string WeaponName;
    }

    public class AbilityPillarChangedEventArgs : YagaEventArgs
    {
        public string AbilityName;
    }

    public class InteractedWithEventArgs : YagaEventArgs
    {
        public Entity SourceEntity;
    }

    public class PushbackEventArgs : YagaEventArgs
    {
        public float Distance;
        public Vector2 PusherPosition;
        public float PusherWeight;
        public yaga.code.game.utils.ScaledCurve PushbackCurve;
        public yaga.code.game.combat.datatypes.PushbackType PushbackType;
        /// <summary>
        /// Stays the zero vector unless the sender sets a direction.
        /// </summary>
        public Vector2 PushDirection = Vector2.zero;
    }

    public class StunnedEventArgs : YagaEventArgs
    {
        public float Duration;
        public Entity Entity;
    }

    public class CollidersChangedEventArgs : YagaEventArgs
    {
        public bool Enabled;
    }

    public class AnimationChangingEventArgs : YagaEventArgs
    {
        public string AnimationName;
        public bool Loop;
        public bool DoNothingIfSameAnimation;
        /// <summary>
        /// Defaults to 1 when the sender does not set it.
        /// </summary>
        public float TimeScale = 1f;
    }

    public class SkeletonChangingEventArgs : YagaEventArgs
    {
        public Spine.Unity.SkeletonAnimation Skeleton;
        /// <summary>
        /// LoopFirstAnim starts true here and in GraphicsChangingEventArgs, so the first animation
        /// loops unless a sender clears it.
        /// </summary>
        public bool LoopFirstAnim = true;
    }

    public class GraphicsChangingEventArgs : YagaEventArgs
    {
        public string GraphicsName;
        public float Duration;
        public bool EnableColliders;
        public bool LoopFirstAnim = true;
    }

    public class MovementChangedEventArgs : YagaEventArgs
    {
        public Vector2 Position;
    }

    public class GoldBonusDamageEventArgs : YagaEventArgs
    {
        public float GoldDamage;
    }

    public class HitResultsEventArgs : YagaEventArgs
    {
        public float DamageGiven;
        public float DamageTaken;
        public float DefenderHealth;
        public float PushbackDistance;
        public yaga.code.game.enums.DamageType DamageType;
        public Entity Attacker;
        public Entity Defender;
        public Vector2 DirectionOfAttack;
        public Vector2 PointOfContact;
        public bool Powershot;
        public bool IsCritical;
        public yaga.code.game.scriptableobjects.crafting.WeaponType WeaponType;
        public yaga.code.game.combat.datatypes.WeaponUsed WeaponUsed;
        public bool IsShieldImpact;
        /// <summary>
        /// BloodSpillIntensity defaults to 1 and IsMelee to true, so a sender describing a
        /// non-melee hit must set IsMelee false itself.
        /// </summary>
        public int BloodSpillIntensity = 1;
        public bool IsMelee = true;
    }

    public class ParryEffectArgs : YagaEventArgs
    {
        public Transform Source;
        public Transform Target;
    }

    public class HealthRegenerationEventArgs : YagaEventArgs
    {
        public float HealthRegenerated;
        public float Duration;
    }

    public class IvanCombatMoveChangingEventArgs : YagaEventArgs
    {
        public string CombatMoveName;
        public bool ForceCancelCurrentMove;
        public yaga.code.game.user_data.Weapon CurrentMoveWeapon;
        public int CombatMoveLevel;
        /// <summary>
        /// Holds the string "Undefined" until a sender names the action.
        /// </summary>
        public string CombatMoveAction = "Undefined";
    }

    public class LevelGenerationCompletedEventArgs : YagaEventArgs
    {
        /// <summary>
        /// NodeBounds and SpawnedRooms stay null unless the sender assigns lists.
        /// </summary>
        public List<Bounds> NodeBounds;
        public List<yaga.code.game.map_generation.SpawnedRoom> SpawnedRooms;
        public Bounds LevelBounds;
        /// <summary>
        /// Defaults to true; a sender that wants false must set it.
        /// </summary>
        public bool RecreatePlayerData = true;
    }
}
