/*
 * Summons Koschei's steeds as pairs of gates crossing the current room. When channel_start
 * completes, the loop animation plays and a coroutine spawns NumberOfSteeds pairs, then plays
 * channel_end. Each pair has a spawner gate on one side edge of the room and a target gate on the
 * opposite edge at the same height, oriented the other way. The spawner sits on the left edge when
 * the first player's x is greater than the caster's, otherwise on the right edge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.map_generation;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    public class CM_KoscheiSpawnSteeds : CombatMoveScript
    {
        public GameObject Gate;

        public int NumberOfSteeds = 3;
        public float MinWaitBetweenSteeds = 0.1f;
        public float MaxWaitBetweeinSteeds = 1f;

        public float SteedPositionPadding = 1f;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            if (animationName == "channel_start" &&
                eventName == "Complete")
            {

                ChangeEntityAnimation("channel_loop", true);
                StartCoroutine(SpawnSteeds());
            }
        }
        
        IEnumerator SpawnSteeds()
        {

            GameObject ivanGO = Globals.Instance.CurentGameState.Players[0].gameObject;
            bool ivanIsToTheRight = sourceEntity.transform.position.x < ivanGO.transform.position.x;

            // The first steed is aimed at the player's height and the rest get random heights.
            // With 3 steeds, one spawns at once, then two more, each followed by a random wait
            // between the two bounds.
            SpawnSteed(true);
            for (int i = 1; i < NumberOfSteeds; i++)
            {
                SpawnSteed(false);
                yield return new WaitForSeconds(Random.Range(MinWaitBetweenSteeds, MaxWaitBetweeinSteeds));
                
            }


            ChangeEntityAnimation("channel_end", false);

        }


        Vector2 GetEndGatePos(Vector2 exitPos)
        {
            YagaRoom room = GetCurrentRoom();

            var ivanGO = Globals.Instance.CurentGameState.Players[0].gameObject;
            var ivanOnRight = sourceEntity.transform.position.x < ivanGO.transform.position.x;

            // The room's position is its centre and Size is its full extent: a room centred at x 0
            // and 20 wide, with padding 1, gives edges at -9 and 9.
            float xPosition = ivanOnRight ? room.transform.position.x + room.Size.x / 2f - SteedPositionPadding : room.transform.position.x - room.Size.x / 2f + SteedPositionPadding;
            return new Vector2(xPosition, exitPos.y);
        }

        Vector2 GetStartGatePosition(bool forceOnIvan)
        {
            YagaRoom room = GetCurrentRoom();
            GameObject ivanGO = Globals.Instance.CurentGameState.Players[0].gameObject;
            // Random heights stay inside the room's vertical extent, inset by
            // SteedPositionPadding.
            float yPosition = forceOnIvan ? ivanGO.transform.position.y : Random.Range(room.transform.position.y - room.Size.y / 2f + SteedPositionPadding, room.transform.position.y + room.Size.y / 2f - SteedPositionPadding);

            bool ivanOnRight = sourceEntity.transform.position.x < ivanGO.transform.position.x;
            float xPosition = ivanOnRight ? room.transform.position.x - room.Size.x / 2f + SteedPositionPadding: room.transform.position.x + room.Size.x / 2f - SteedPositionPadding;
            return new Vector2(xPosition, yPosition);
        }

        YagaRoom GetCurrentRoom()
        {
            // Walks up the parent chain from the caster and returns the first YagaRoom found, or
            // null if there is none.
            for (Transform p = sourceEntity.transform.parent; p != null; p = p.parent)
            {
                var room = p.GetComponent<YagaRoom>();
                if (room)
                {
                    return room;
                }
            }
            return null;
        }


        void SpawnSteed(bool TowardsIvan)
        {
            var ivanGO = Globals.Instance.CurentGameState.Players[0].gameObject;
            bool ivanOnRight = sourceEntity.transform.position.x < ivanGO.transform.position.x;

            var steed = Gate.Spawn(GetStartGatePosition(TowardsIvan));
            var script = steed.GetComponent<KoscheiGatesBehaviour>();
            script.Spawner = true;
            script.RightOrientation = ivanOnRight;

            var other = Gate.Spawn(GetEndGatePos(steed.transform.position));
            var otherScript = other.GetComponent<KoscheiGatesBehaviour>();
            otherScript.Spawner = false;
            otherScript.RightOrientation = !ivanOnRight;

            // Links the spawner gate to its partner on the opposite edge.
            script.TargetGate = other;

        }
    }
}
