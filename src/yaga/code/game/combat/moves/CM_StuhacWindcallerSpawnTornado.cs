/*
 * At each Peak event, spawns a tornado near the source entity and registers it as a minion of the
 * source's StuhacWindcallerBehaviour.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    public class CM_StuhacWindcallerSpawnTornado : CombatMoveScript
    {
        public GameObject TornadoGO;
        public LayerMask CollisionLayer;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            if (eventName == "Peak")
            {
                GameObject go = TornadoGO.Spawn(GetWeaponSpawnLocation());
                sourceEntity.GetComponent<StuhacWindcallerBehaviour>().AddMinion(go);
            }
        }

        /// <summary>
        /// Returns a random location where there is no other weapon, for a maximum of 10 tries
        /// </summary>
        private Vector2 GetWeaponSpawnLocation()
        {
            int tries = 0;
            // The post-increment gives exactly ten checks. Each one tests a circle of radius 0.5
            // on CollisionLayer around a random offset from the source.
            while (tries++ < 10)
            {
                Vector2 tryLocation = (Vector2)sourceEntity.transform.position + YagaMath.RandomOnUnitCircle2(3f);
                Collider2D[] cols = Physics2D.OverlapCircleAll(tryLocation, 0.5f, CollisionLayer);
                if (cols.Length == 0)
                {
                    return tryLocation;
                }
            }

            // If all ten spots are taken, the tornado spawns on the source entity itself, whether
            // that spot overlaps or not.
            return sourceEntity.transform.position;
        }
    }
}
