/*
 * Keeps only the blocker child that matches the room's exit direction, which Start fixes to East,
 * and removes the rest. When SKAZKA_PATH_REMOVE_BARRIER arrives, each kept blocker is told to play
 * its death animation once.
 */
using System.Collections.Generic;
using yaga.code.engine;
using yaga.code.game.map_generation;
using UnityEngine;
using Object = UnityEngine.Object;

namespace yaga.code.game.behaviours
{
    public class PathBlocker : YagaBehaviour
    {

        public GameObject parentRoom;
        private List<Entity> blockers;
        private Direction roomExitDir;

        public void Start()
        {
            // Children are matched against the lower-case direction name, so only a child named
            // exactly "east" survives.
            roomExitDir = Direction.East;
            List<GameObject> childrenToDestroy = new List<GameObject>();
            blockers = new List<Entity>();
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                if (child.name != roomExitDir.ToString().ToLower())
                {
                    childrenToDestroy.Add(child.gameObject);
                }
                else
                {
                     blockers.Add(child.GetComponent<Entity>());
                }
            }
            // Destruction happens after the scan, from a separate list, so the loop walks the
            // child indices without removing any of them.
            foreach (GameObject child in childrenToDestroy)
            {
                Destroy(child);
            }
            childrenToDestroy.Clear();
        }

        override protected void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            if (eventId == EventNames.SKAZKA_PATH_REMOVE_BARRIER)
            {
                SkazkaPathRemoveBarrier(eventArgs);
            }
        }

        private void SkazkaPathRemoveBarrier(YagaEventArgs eventArgs)
        {
            // Only plays the non-looping animation; nothing here disables colliders or removes the
            // blockers.
            foreach (Entity blocker in blockers)
            {
                blocker.PostSelfEvent(EventNames.PLAY_ANIMATION, new AnimationChangingEventArgs()
                {
                    AnimationName = "death",
                    Loop = false
                });
            }
        }
    }
}
