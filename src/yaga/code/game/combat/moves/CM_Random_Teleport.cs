/*
 * Teleports the caster to a random clear spot in its current room once its disappear animation
 * completes, then plays appear. Up to 10 positions are sampled. If none passes, if no room is
 * found, or if the move is canceled, the caster is moved to its own position and still plays
 * appear, so each path ends the same way. Position changes go through a MovementChanged self event
 * and never set the transform directly.
 */
using System;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.map_generation;
using yaga.code.game.spline;
using yaga.code.game.utils;
using static yaga.code.game.Strings;
using random = UnityEngine.Random;

namespace yaga.code.game.combat.moves
{
    public class CM_Random_Teleport : CombatMoveScript
    {
        public LayerMask CollisionLayer;
        public float MinTeleportDistance = 3f;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
            if (animationName == "disappear" && eventName == "Complete")
            {
                YagaRoom yagaRoom = GetCurrentRoom();
                if ((bool)yagaRoom)
                {
                    bool flag = false;
                    int num = 0;
                    while (!flag && num < 10)
                    {
                        num++;
                        // Each axis is drawn within plus or minus a third of the room size around
                        // the room's centre. Example: Size (12, 9) gives x in [-4, 4] and y in
                        // [-3, 3].
                        Vector3 vector = new Vector2(random.Range(-yagaRoom.Size.x / 3f, yagaRoom.Size.x / 3f), random.Range(-yagaRoom.Size.y / 3f, yagaRoom.Size.y / 3f));
                        Collider2D[] array = Physics2D.OverlapCircleAll(yagaRoom.transform.position + vector, 0.5f, CollisionLayer);
                        // MinTeleportDistance is measured from the room centre, not from the
                        // caster. With the default 3, an offset of (1, 2) has a length of about
                        // 2.24 and is rejected. The spot must also have no CollisionLayer collider
                        // within 0.5 units.
                        if (vector.magnitude > MinTeleportDistance && array.Length == 0)
                        {
                            flag = true;
                            sourceEntity.PostSelfEvent((uint)EntityEvents.MovementChanged, new MovementChangedEventArgs
                            {
                                Position = yagaRoom.transform.position + vector
                            });
                            ChangeEntityAnimation("appear");
                            break;
                        }
                    }
                    if (!flag)
                    {
                        sourceEntity.PostSelfEvent((uint)EntityEvents.MovementChanged, new MovementChangedEventArgs
                        {
                            Position = sourceEntity.transform.position
                        });
                        ChangeEntityAnimation("appear");
                    }
                }
                else
                {
                    sourceEntity.PostSelfEvent((uint)EntityEvents.MovementChanged, new MovementChangedEventArgs
                    {
                        Position = sourceEntity.transform.position
                    });
                    ChangeEntityAnimation("appear");
                }
            }
        }

        /// <summary>
        /// Walks up the parent chain and returns the nearest YagaRoom, or null when no ancestor has
        /// one.
        /// </summary>
        private YagaRoom GetCurrentRoom()
        {
            for (Transform transform = sourceEntity.transform.parent; transform != null; transform = transform.parent)
            {
                YagaRoom component = transform.GetComponent<YagaRoom>();
                if ((bool)component)
                {
                    return component;
                }
            }
            return null;
        }

        public override void OnCanceled()
        {
            base.OnCanceled();
            sourceEntity.PostSelfEvent((uint)EntityEvents.MovementChanged, new MovementChangedEventArgs
            {
                Position = sourceEntity.transform.position
            });
            ChangeEntityAnimation("appear");
        }
    }
}
