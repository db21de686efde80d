/*
 * Picks a dash direction that leads away from the current target, turns it by StartingAngleOffset,
 * and steps it round in 45-degree turns until YagaPhysics reports a free lane of LaneWidth by
 * LaneLength. Move start also stops AnimationPlayback from updating facing and points MovementData
 * along the dash. Move end turns facing the opposite way and hands facing back, so start must come
 * before end.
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
using Spine.Unity;

public class CM_SamovilaDash : CombatMoveScript
{
    public float StartingAngleOffset = 0f;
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
        dashDirection = (sourceEntity.transform.position - state.CurrentTarget.position).normalized;

        // The away direction is turned by StartingAngleOffset degrees.
        float angleLookAt = Mathf.Atan2(dashDirection.y, dashDirection.x) * Mathf.Rad2Deg;
        // Example: a target directly left of the source gives an away angle of 0; an offset of 30
        // gives (cos 30°, sin 30°), about (0.87, 0.5).
        dashDirection = new Vector3(Mathf.Cos((angleLookAt + this.StartingAngleOffset) * Mathf.Deg2Rad), Mathf.Sin((angleLookAt + this.StartingAngleOffset) * Mathf.Deg2Rad), 0).normalized;

        float AngleStep = 45f;
        // At most eight lanes are tested. If none is free, the eighth turn brings the direction
        // back to where it started.
        for (int i = 0; i < 8; i++)
        {
            bool freeLane = YagaPhysics.FreeLaneToTarget(sourceEntity.transform.position, (Vector2)sourceEntity.transform.position + dashDirection * LaneLength, Layer, LaneWidth, LaneLength);
            if (freeLane)
                break;

            dashDirection = Quaternion.Euler(0, 0, AngleStep) * dashDirection;
        }

        md = sourceEntity.GetComponent<MovementData>();
        sa = sourceEntity.GetComponent<SkeletonAnimation>();
        ap = sourceEntity.GetComponent<AnimationPlayback>();
        ap.AllowFaceUpdate = false;
        md.Facing = dashDirection;
        sa.skeleton.FlipX = sourceEntity.transform.position.x > state.CurrentTarget.position.x;
    }

    public override void OnCombatMoveEnd()
    {
        
        md.Facing = dashDirection * -1;
        ap.AllowFaceUpdate = true;
    }
}
