/*
 * A hammer extension that teleports the thrower to the flying hammer when it is called back. It
 * pays the bad-luck cost, attaches a ball VFX to the source entity, and stretches an arc VFX
 * between the entity and the hammer, both lifted half a unit. Then it moves the source entity to
 * the hammer's position.
 */
using UnityEngine;
using yaga.code.game.combat.damagers;
using yaga.code.game.utils;

namespace yaga.code.game.combat.datatypes
{
    [CreateAssetMenu(menuName = "Yaga/Crafting/HammerExtensions/Teleport")]
    public class HE_Teleport : HammerExtension
    {
        public GameObject teleportEntityVXF;
        public GameObject teleportArcVFX;

        public override void OnHammerCall(DMG_FlyingHammer hammer)
        {
            PayBadLuckCost(hammer);
            Vector3 from = hammer.AttackData.SourceEntity.transform.position;
            Vector3 to = hammer.transform.position;

            //To center character body
            Vector3 bodyOffset = new Vector3(0, 0.5f, 0);

            // The VFX are placed before the move. The ball is parented to the entity, so it
            // travels with it.
            SpawnBallVFX(hammer.AttackData.SourceEntity.transform);
            SpawnLightningArcVFX(from + bodyOffset, to + bodyOffset);

            // The entity takes the hammer's full position, including z.
            hammer.AttackData.SourceEntity.transform.position = to;
        }

        private void SpawnBallVFX(Transform source)
        {
            // The ball spawns one unit above the entity.
            Vector3 spawnPos = source.position + new Vector3(0, 1);
            GameObject instance = teleportEntityVXF.Spawn(spawnPos);
            IsometricObject obj = instance.GetComponent<IsometricObject>();
            instance.transform.SetParent(source);
            // Parenting the ball and setting the isometric target both keep the effect tied to the
            // entity.
            obj.Target = source;
        }

        private void SpawnLightningArcVFX(Vector2 source, Vector2 destination)
        {
            GameObject instance = teleportArcVFX.Spawn(destination);

            // The arc spawns at the destination and points back toward the source. Example: source
            // (0,0) and destination (4,0) give direction (-4,0), a rotation of 180 degrees and an
            // x scale of 2.
            Vector2 direction = source - destination;
            float distance = direction.magnitude;
            Vector2 dir = direction.normalized;
            float rotationDegrees = Mathf.Atan2(dir.y, dir.x);
            rotationDegrees *= Mathf.Rad2Deg;
            instance.transform.rotation = Quaternion.AngleAxis(rotationDegrees, Vector3.forward);
            instance.transform.localScale = new Vector3(distance / 2, 1, 1);
        }
    }
}
