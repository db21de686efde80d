/*
 * Drives a jump-and-land stomp from animation events. Jump turns the source entity's colliders
 * off, and IsInAir sends a movement target predicted ahead of the current target. Land spawns a
 * damager that hits the player layer and turns the colliders back on. Only Land restores the
 * colliders, so Jump and Land must come in pairs.
 */
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;
using UnityEngine;
using yaga.code.game.components;

namespace yaga.code.game.combat.moves
{
    class CM_Stomp : CombatMoveScript
    {
        public DamagerAttackScript DamagerTemplate;
        public float AnticipationTime;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            switch (eventName)
            {
                case "Jump":
                    {
                        sourceEntity.PostSelfEvent(
                            Events.ECOL_COLLIDERS_CHANGED,
                            new CollidersChangedEventArgs {Enabled = false});
                        break;
                    }
                case "Land":
                    {
                        DamagerAttackScript damagerAttackScript = (DamagerAttackScript)DamagerTemplate.Spawn(sourceEntity.transform.position, sourceEntity.transform.rotation);
                        // The mask is built from the Player layer index, so only objects on that
                        // layer are hit, and the settings come from this move.
                        damagerAttackScript.Configure(
                            sourceEntity,
                            settings,
                            Vector2.zero,
                            1 << LayerMask.NameToLayer(Strings.LayerMasks.Player),
                            null);

                        sourceEntity.PostSelfEvent(
                            Events.ECOL_COLLIDERS_CHANGED,
                            new CollidersChangedEventArgs { Enabled = true });
                        break;
                    }
                case "IsInAir":
                    {

                        if (state.CurrentTarget != null)
                        {
                            MovementData targetMD = state.CurrentTarget.GetComponent<MovementData>();

                            float x = targetMD.Facing.x;
                            float y = targetMD.Facing.y;
                            // The target's z goes into the third component, so it takes part in
                            // the normalisation and the result; with z at 0 this is just the
                            // facing direction.
                            Vector3 look = new Vector3(x, y, state.CurrentTarget.position.z);

                            // Leads the target by speed times AnticipationTime along its facing.
                            // Facing (1, 0), speed 4 and AnticipationTime 0.5 give a point 2 units
                            // ahead on x.
                            Vector3 newTargetPos = state.CurrentTarget.position + look.normalized * targetMD.DesiredSpeed.magnitude * AnticipationTime;

                            sourceEntity.PostSelfEvent(
                                Events.ECOL_MOVEMENT_CHANGED,
                                new MovementChangedEventArgs { Position = newTargetPos });
                        }
                        else
                        {
                            // Without a target, the movement goal is this object's own current
                            // position.
                            sourceEntity.PostSelfEvent(
                                    Events.ECOL_MOVEMENT_CHANGED,
                                    new MovementChangedEventArgs { Position = gameObject.transform.position });
                        }

                        break;
                    }
            }



        }

    }
}
