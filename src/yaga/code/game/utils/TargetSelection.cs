/*
 * Finds attack targets with 2D physics overlap queries around a point. GetTarget and
 * GetThrowableTarget both run GetTargetWhere, which takes the source's opponent layers, aim
 * direction and allowed angle from the three static helpers and keeps the nearest candidate that
 * passes every filter. The two GetAll methods return every hit, sorted by distance. All queries
 * share two fixed buffers of 20 entries.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.scriptableobjects.datatypes;

namespace yaga.code.game.utils
{
    /// <summary>
    /// Finds the targets of attacks and throws around an entity.
    /// </summary>
    public class TargetSelection : MonoBehaviour
    {
        /// <summary>
        /// Reused by every query; a query overwrites what the last one left, and colliders past the
        /// 20th are not reported. The arrays returned are new ones, so later queries leave them
        /// unchanged.
        /// </summary>
        private readonly Collider2D[] found = new Collider2D[20];
        private readonly RaycastHit2D[] raycastHits = new RaycastHit2D[20];

        /// <summary>
        /// The nearest living, visible opponent within range. The player only gets one that lies
        /// within the auto-targetting angle of where it aims, which is wider on a controller and
        /// for melee.
        /// </summary>
        public Transform GetTarget(Entity source, float range, bool melee)
        {
            return GetTargetWhere(source, range, melee, target => true);
        }

        /// <summary>
        /// As GetTarget, among the opponents that have a state to be thrown in.
        /// </summary>
        public Transform GetThrowableTarget(Entity source, float range, bool melee)
        {
            return GetTargetWhere(source, range, melee, target => target.GetComponent<CharacterState>() != null);
        }

        /// <summary>
        /// Everything on the layers within range, nearest first.
        /// </summary>
        public Transform[] GetAllTargetsTransforms(Vector3 center, float range, int layerMask)
        {
            int count = Physics2D.OverlapCircleNonAlloc(center, range, found, layerMask);
            // One entry per collider, so an object with two colliders in range appears twice;
            // sorted by the distance to the transform, not to the collider's edge.
            return found.Take(count).OrderBy(c => Vector2.Distance(center, c.transform.position)).Select(c => c.transform).ToArray();
        }

        /// <summary>
        /// The enemies within range, nearest first.
        /// </summary>
        public RaycastHit2D[] GetAllTargetsRaycasts(Vector2 center, float range)
        {
            // A cast of zero distance in no direction only reports what overlaps the circle at its
            // start; the mask is fixed to the Enemy layer.
            int count = Physics2D.CircleCastNonAlloc(center, range, Vector2.zero, raycastHits, 0f, LayerMask.GetMask(Strings.LayerMasks.Enemy));
            return raycastHits.Take(count).OrderBy(h => Vector2.Distance(center, h.transform.position)).ToArray();
        }

        private Transform GetTargetWhere(Entity source, float range, bool melee, System.Func<Entity, bool> accepts)
        {
            Vector2 origin = source.transform.position;
            Vector2 aim = GetAimDirection(source);
            float maxAngle = GetAutoTargettingAngle(source, melee);

            Transform best = null;
            float bestDistance = float.MaxValue;
            int count = Physics2D.OverlapCircleNonAlloc(origin, range, found, GetOpponentsMask(source));
            for (int i = 0; i < count; i++)
            {
                Entity target = found[i].GetComponent<Entity>();
                // The filter runs only for live entities other than the source, so it never sees
                // the source or a dead one.
                if (target == null || target == source || target.IsDead || !accepts(target))
                {
                    continue;
                }

                CharacterStats stats = target.GetComponent<CharacterStats>();
                if (stats && (stats.IsInvisible || stats.IsUnderground))
                {
                    continue;
                }

                Vector2 toTarget = (Vector2)target.transform.position - origin;
                // Vector2.Angle gives 0 to 180 degrees, so a limit of 180 lets every direction
                // through, and a zero aim turns the check off. Example: aiming right, a target
                // straight up is at 90 degrees and is skipped under a 60 degree limit.
                if (aim != Vector2.zero && Vector2.Angle(aim, toTarget) > maxAngle)
                {
                    continue;
                }

                // The overlap uses the plain circle but the pick uses
                // YagaMath.IsometricDistanceHack, so a collider inside the circle can still fail
                // the range test here. The strict < keeps the first one found on a tie.
                float distance = YagaMath.IsometricDistanceHack(origin, target.transform.position);
                if (distance <= range && distance < bestDistance)
                {
                    best = target.transform;
                    bestDistance = distance;
                }
            }

            return best;
        }

        /// <summary>
        /// The player strikes enemies and what can be broken; everyone else strikes the player.
        /// </summary>
        private static int GetOpponentsMask(Entity source)
        {
            if (source.gameObject.layer == LayerMask.NameToLayer(Strings.LayerMasks.Player))
            {
                return LayerMask.GetMask(Strings.LayerMasks.Enemy, Strings.LayerMasks.HitableEnvironment);
            }
            return LayerMask.GetMask(Strings.LayerMasks.Player);
        }

        private static Vector2 GetAimDirection(Entity source)
        {
            var movementData = source.GetComponent<yaga.code.game.components.MovementData>();
            if (movementData == null)
            {
                return Vector2.zero;
            }
            // Input direction while there is one, else the way the entity faces; without
            // MovementData the aim is zero and no angle limit applies.
            return movementData.InputDirection != Vector2.zero ? movementData.InputDirection : movementData.Facing;
        }

        private static float GetAutoTargettingAngle(Entity source, bool melee)
        {
            PlayerController player = source.GetComponent<PlayerController>();
            if (player == null)
            {
                // Non-players get 180, which accepts any direction.
                return 180f;
            }

            var tweakables = Globals.Instance.GameFeelTweakables;
            if (YagaInput.GetCurrentYagaController(player) == SupportedController.Keyboard)
            {
                return melee ? tweakables.AutoTargettingAngleKeyboardMelee : tweakables.AutoTargettingAngleKeyboardRanged;
            }
            return melee ? tweakables.AutoTargettingAngleControllerMelee : tweakables.AutoTargettingAngleControllerRanged;
        }
    }
}
