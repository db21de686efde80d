using System.Linq;
using yaga.code.engine;
using yaga.code.game.utils;
using UnityEngine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.damagers;

namespace yaga.code.game.combat.datatypes
{
    [CreateAssetMenu(menuName = "Yaga/Crafting/HammerExtensions/OrbitOnCall")]
    public class HE_OrbitOnCall : HammerExtension
    {
        public float Radius = 2f;

        /// <summary>
        /// While the hammer is being called, each tick aims it 10 degrees clockwise around the
        /// owner at distance Radius, so the return becomes a circle.
        /// </summary>
        public override void OnHammerUpdate(DMG_FlyingHammer hammer)
        {
            if (hammer.IsHammerBeingCalled())
            {
                // Throws if the hammer has no source entity, unlike PayBadLuckCost, which checks
                // for it.
                Vector3 center = hammer.AttackData.SourceEntity.transform.position;
                Vector3 hammerPosition = hammer.transform.position;
                
                // Calculate the direction from the center to the point
                Vector3 direction = hammerPosition - center;
                direction.Normalize();

                // Rotate the direction by the angle (in degrees) around the Z axis relative to the center point
                direction = Quaternion.AngleAxis(-10, new Vector3(0, 0, 1)) * direction;

                // Calculate the new point position relative to the center using the rotated direction
                Vector3 newPoint = center + direction * Radius;
                
                // Calculate the direction to the new point
                Vector3 newDirection = newPoint - hammerPosition;
                newDirection.Normalize();
                hammer.State.SetObjective(newDirection, hammer.BaseSpeed, hammer.DefaultOutgoingSpeed, HammerObjectivesPriority);
                
                // Paid on every update tick while orbiting, using the per-second trigger type.
                PayBadLuckCost(hammer, true);
            }
            
            base.OnHammerUpdate(hammer);
        }
    }
}
