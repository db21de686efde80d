/*
 * Turns an AI entity into an ally for the buff's duration. Bosses, tagged on the entity or in
 * ContentMetaData, have this buff removed right away and are otherwise left alone. Others have
 * their active move cancelled. Their behaviour-tree blackboard is pointed at EnemyLayer and at the
 * Leader, and unless AffectedByIvanCM is set they move onto the Player layer. A status effect and
 * the VFX follow. Entities without a Blackboard return right after the move is cancelled, skipping
 * the layer change and the status effect. OnRemoved aims them at the Player layer again and puts
 * them back on the Enemy layer.
 */
using UnityEngine;
using System.Collections.Generic;
using yaga.code.engine;
using yaga.code.game.content;
using yaga.code.game.utils;
using yaga.code.game.combat;
using NodeCanvas.Framework;
using NodeCanvas.BehaviourTrees;
using yaga.code.game.components;

namespace yaga.code.game.buffs.passives
{
    [AddComponentMenu("Yaga/Buffs/Buff - Friendly Buff")]
    class FriendlyBuff : BuffEffect
    {
        [HideInInspector]
        public Entity Leader = null;
        public LayerMask EnemyLayer;
        public bool AffectedByIvanCM = false;
        [Strings.YagaProperty(typeof(Strings.VFXNames))]
        public string EffectName;
        public List<GameObject> VFX;
        public FriendlyBuff()
        {
        }

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);

            ContentMetaData cmd = buffTarget.GetComponent<ContentMetaData>();
            if(buffTarget.HasTag("boss") || (cmd != null && cmd.HasTag("boss")))
            {
                BuffHolder bh = buffTarget.GetComponent<BuffHolder>();
                if(bh)
                {
                    // The buff is removed by the Id of the Buff component on this effect's own
                    // object.
                    bh.RemoveBuff(GetComponent<Buff>().Id);
                }
                return;
            }

            CombatMoves cm = buffTarget.GetComponent<CombatMoves>();
            if (cm)
            {
                cm.ForceCancelActiveMove(true);
            }

            Blackboard blackboard = buffTarget.GetComponent<Blackboard>();
            if (!blackboard)
                return;

            blackboard.SetValue("target_layer", EnemyLayer);

            if (Leader)
            {
                // The leader is written only if the blackboard already defines a "leader"
                // variable.
                Variable leader = blackboard.GetVariable("leader", null);
                if (leader != null)
                {
                    leader.value = Leader.transform;
                }
            }

            if (!AffectedByIvanCM)
            {
                buffTarget.gameObject.layer = LayerMask.NameToLayer("Player");
            }

            Globals.Instance.Events.PostPersistentEvent((int)YagaEvents.ApplyStatusEffect, new StatusEffectEventArgs() { Duration = buffDuration, Entity = buffTarget, EffectName = EffectName, SourceID = GetInstanceID() });
            foreach (var vfx in VFX)
            {
                vfx.Spawn(buffTarget.transform);
            }
        }

        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);

            Blackboard blackboard = buffTarget.GetComponent<Blackboard>();
            if (!blackboard)
                return;

            // NameToLayer gives a layer index, and shifting turns it into a one-bit mask, so layer
            // 8 becomes 256.
            LayerMask targetLayer = 1 << LayerMask.NameToLayer("Player");
            blackboard.SetValue("target_layer", targetLayer);

            buffTarget.gameObject.layer = LayerMask.NameToLayer("Enemy");
            Globals.Instance.Events.PostPersistentEvent((int)YagaEvents.RemoveStatusEffect, new RemoveStatusEffectEventArgs() { Entity = buffTarget, EffectName = EffectName, SourceID = GetInstanceID() });
        }
    }
}
