/*
 * Computes Center as the average world position of all BorderChunk components under this object
 * when references are gathered.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.components;
using yaga.code.game.utils;
using Pathfinding;
using UnityEngine.Assertions;
using yaga.code.engine.audio;
using DG.Tweening;

namespace yaga.code.game.behaviours
{
    class RoomCenter : YagaBehaviour
    {
        public Vector3 Center;

        public RoomCenter()
        { }

        public override void GetReferences()
        {
            base.GetReferences();

            var chunks = GetComponentsInChildren<BorderChunk>();
            foreach(var chunk in chunks)
            {
                // Sums onto the existing Center, so it gives the average only when Center starts
                // at zero; chunks at (0,0,0) and (4,2,0) give (2,1,0).
                Center += chunk.transform.position;
            }
            Center = Center / chunks.Length;
        }
    }
}
