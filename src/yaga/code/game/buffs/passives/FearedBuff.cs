/*
 * Makes the buff holder afraid for the buff's duration, but only if its CharacterState lists
 * Afraid as an available state. On apply it posts SelfFeared to the entity, posts a persistent
 * ApplyStatusEffect carrying EffectName and this component's instance id, and spawns the VFX. On
 * removal it runs the same check, then disables the fear and posts RemoveStatusEffect with the
 * same EffectName and id so that the two events pair up.
 */
using UnityEngine;
using System.Collections.Generic;
using yaga.code.engine;
using yaga.code.game.content;
using yaga.code.game.utils;
using TMPro;
using DamageCalculator = yaga.code.game.combat.CombatRules;
using yaga.code.game.behaviours;
using yaga.code.game.ui;
using yaga.code.game.content.orbs;
using static yaga.code.game.Strings;

namespace yaga.code.game.buffs.passives
{
    [AddComponentMenu("Yaga/Buffs/Buff - Afraid")]
    class FearedBuff : BuffEffect
    {
        [YagaProperty(typeof(Strings.VFXNames))]
        public string EffectName;
        public List<GameObject> VFX;
        public FearedBuff()
        {
        }

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);

            CharacterState state = buffTarget.GetComponent<CharacterState>();

            if(state && state.HasAvailableState(LifecycleState.Afraid))
            {
                // The feared state gets the buff's duration.
                buffTarget.PostSelfEvent((int)YagaEvents.SelfFeared, new FearedEventArgs() { Enabled = true, Duration = buffDuration, Entity = buffTarget });
                Globals.Instance.Events.PostPersistentEvent((int)YagaEvents.ApplyStatusEffect, new StatusEffectEventArgs() { Duration = buffDuration, Entity = buffTarget, EffectName = EffectName, SourceID = GetInstanceID() });
                foreach (var vfx in VFX)
                {
                    vfx.Spawn(buffTarget.transform);
                }
            }           
        }

        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);

            CharacterState state = buffTarget.GetComponent<CharacterState>();

            if (state && state.HasAvailableState(LifecycleState.Afraid))
            {
                // Only Enabled is set here. Duration and Entity are left at their defaults.
                buffTarget.PostSelfEvent((int)YagaEvents.SelfFeared, new FearedEventArgs() { Enabled = false });
                Globals.Instance.Events.PostPersistentEvent((int)YagaEvents.RemoveStatusEffect, new RemoveStatusEffectEventArgs() { Entity = buffTarget, EffectName = EffectName, SourceID = GetInstanceID() });
            }
        }

    }
}
