/*
 * Stores the tuning values for a flying hammer as an asset made from the Yaga/Hammer/ConfigFile
 * menu. It holds separate outgoing and return speed curves, speed factors, limits on the animation
 * time scale and a VFX prefab. It holds data only.
 */
using TMPro;
using yaga.code.engine;
using yaga.code.game.buffs;
using UnityEngine;

namespace yaga.code.game.combat.datatypes
{
    [CreateAssetMenu(menuName = "Yaga/Hammer/ConfigFile")]
    public class FlyingHammerConfig : ScriptableObject
    {
        public AnimationCurve OutgoingSpeedCurve;
        public AnimationCurve ReturnSpeedCurve;
        [Header("Movement")]
        public float SpeedMultiplier = 1f;
        public float BaseSpeed = 1f;
        
        [Header("Animations")]
        public float ReferenceMaxSpeed = 10;
        public float MinAnimationTimeScale = 0.05f;
        public float MaxAnimationTimeScale = 1.5f;
        
        [Header("VFX")] 
        public GameObject VFXOnCaught;
    }
}
