/*
 * Picks a dash direction relative to the current target, turns it until a free lane is found, and
 * holds the entity's facing on it for the length of the move. OnCombatMoveEnd uses the components
 * cached in OnCombatMoveStart, so start must run first.
 */
using Spine.Unity;
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.utils;
using yaga.code.engine;

public class CM_StrigaDash : CombatMoveScript
{
    public DashDirection DashDirection;
    public LayerMask Layer;
    public float LaneWidth;
    public float LaneLength;
    
    private Vector3 initialLookAt;
    private MovementData md;
    private SkeletonAnimation sa;
    private AnimationPlayback ap;
    private Vector2 dashDirection;

    public override void OnCombatMoveStart()
    {
        initialLookAt = sourceEntity.transform.localScale;

        // Backward points from the target to the entity, and any other value points from the
        // entity to the target; both are unit length.
        if(this.DashDirection == DashDirection.DashDirectionBackward)
        {
            dashDirection = (sourceEntity.transform.position - state.CurrentTarget.position).normalized;
        }
        else
        {
            dashDirection = (state.CurrentTarget.position - sourceEntity.transform.position).normalized;
        }

        float lim = 45f;
        for (int i = 0; i < 8; i++)
        {
            bool success = YagaPhysics.FreeLaneToTarget(
                                    sourceEntity.transform.position,
                                    sourceEntity.transform.position + (Vector3)dashDirection * LaneLength,
                                    Layer,
                                    LaneWidth,
                                    LaneLength);
            if (success)
            {
                break;
            }

            // Each failed probe turns the direction 45 degrees about z. After eight failures it
            // has turned a full circle, so the dash falls back to its first direction.
            dashDirection = Quaternion.Euler(0, 0, lim) * dashDirection;
        }
        md = sourceEntity.GetComponent<MovementData>();
        sa = sourceEntity.GetComponent<SkeletonAnimation>();
        ap = sourceEntity.GetComponent<AnimationPlayback>();
        ap.AllowFaceUpdate = false;
        md.Facing = dashDirection;

        // Flips the skeleton when the entity is right of the target, so it faces the target
        // whichever way it dashes.
        sa.skeleton.FlipX = sourceEntity.transform.position.x > state.CurrentTarget.transform.position.x;
    }

    public override void OnCombatMoveEnd()
    {
        // A backward dash ends facing against its motion, while a forward one keeps its dash
        // direction.
        md.Facing = (this.DashDirection != DashDirection.DashDirectionBackward) ? dashDirection : -dashDirection;
        ap.AllowFaceUpdate = true;
    }
}
