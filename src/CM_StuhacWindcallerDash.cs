/*
 * Dashes toward or away from the current target, turning the direction until a free lane is found.
 * It holds the entity's facing on the dash until the move ends, using components cached at start.
 */
using Spine.Unity;
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.utils;
using yaga.code.engine;

public class CM_StuhacWindcallerDash : CombatMoveScript
{
    public LayerMask Layer;
    public float LaneWidth;
    public float LaneLength;
    public DashDirection direction;

    private Vector3 initialLookAt;
    private MovementData md;
    private SkeletonAnimation sa;
    private AnimationPlayback ap;
    private Vector2 dashDirection;

    
    /// <summary>
    /// Inside this class the name DashDirection means this enum, whose values act as sign
    /// multipliers.
    /// </summary>
    public enum DashDirection
    {
        Away = 1,
        Towards = -1
    };

    public override void OnCombatMoveStart()
    {
        initialLookAt = sourceEntity.transform.localScale;
        // The offset points from the target to the entity, so Away (1) keeps it pointing away and
        // Towards (-1) flips it to point at the target.
        dashDirection = (sourceEntity.transform.position - state.CurrentTarget.position).normalized * (int)direction;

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

            // Turns 45 degrees about z for each failed probe, and eight failures make a full turn
            // back to the first direction.
            dashDirection = Quaternion.Euler(0, 0, lim) * dashDirection;
        }
        md = sourceEntity.GetComponent<MovementData>();
        sa = sourceEntity.GetComponent<SkeletonAnimation>();
        ap = sourceEntity.GetComponent<AnimationPlayback>();
        ap.AllowFaceUpdate = false;
        md.Facing = dashDirection;

        sa.skeleton.FlipX = sourceEntity.transform.position.x > state.CurrentTarget.transform.position.x;
    }

    public override void OnCombatMoveEnd()
    {
        // Ends facing against the dash: after an Away dash the entity faces toward the target's
        // side, and after a Towards dash it faces away.
        md.Facing = dashDirection * -1;
        ap.AllowFaceUpdate = true;
    }
}
