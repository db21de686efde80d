/*
 * Holds the source, move settings, target mask, direction and move target for an attack; Configure
 * sets them all in one call.
 */
using System;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat.datatypes;

namespace yaga.code.game.components.attackdata
{

    [Serializable] public class AttackData : YagaComponent
    {
        public yaga.code.engine.Entity SourceEntity;
        public CombatMoveData CombatMoveSettings;
        public LayerMask TargetMask;

        public bool Powershot;
        
        public Vector2 PointOfContact;
        public Vector2 Direction = Vector2.right;

        public Transform MoveTarget;

        public void Configure(yaga.code.engine.Entity source, CombatMoveData combatMoveSettings, Vector2 direction,
            LayerMask targetMask, Transform moveTarget)
        {
            SourceEntity = source;
            CombatMoveSettings = combatMoveSettings;
            TargetMask = targetMask;

            // With friendly fire on, the source's own layer bit is added to the mask. The shift
            // binds tighter than |, so a source on layer 8 adds 1 << 8 = 256.
            if (CombatMoveSettings.FriendlyFireOn)
            {
                TargetMask = TargetMask | 1 << SourceEntity.gameObject.layer;
            }
            
            Direction = direction;
            Powershot = combatMoveSettings.Powershot;
            // PointOfContact is reset to zero on every Configure call.
            PointOfContact = new Vector2();
            MoveTarget = moveTarget;
        }
        
        
    }

}
