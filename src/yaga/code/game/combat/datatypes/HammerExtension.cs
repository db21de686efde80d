/*
 * Base asset for hammer extensions, with empty virtual hooks for initialisation, update, hit,
 * call, stop and return. Each hook receives the hammer it acts on, and subclasses override only
 * the hooks they need. Because one asset can serve many hammers, the subclasses keep per-hammer
 * state in hammer.ExtensionsData. They steer the hammer through hammer.State, tagging each
 * objective with HammerObjectivesPriority.
 */
using System;
using UnityEngine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.damagers;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.skillsystem.skilltree;
using yaga.code.game.utils;
using Object = UnityEngine.Object;

namespace yaga.code.game.combat.datatypes
{
    public class HammerExtension : ScriptableObject
    {
        /// <summary>
        /// Passed as the priority to HammerState.SetObjective. An objective with a lower priority
        /// than one already set since the last state update is ignored.
        /// </summary>
        public int HammerObjectivesPriority = 0;
        
        /// <summary>
        /// Does nothing for hammers without a source entity. Note the mapping: perSecond selects
        /// HammerCallPerSecond, and the default selects HammerCall.
        /// </summary>
        protected void PayBadLuckCost(DMG_FlyingHammer hammer, bool perSecond = false)
        {
            Entity source = hammer.AttackData.SourceEntity;

            if (source == null)
                return;
            
            YagaEventsHelper.TryTriggerBadLuck(source, perSecond ? PlayerBadLuckController.BadLuckTriggerType.HammerCallPerSecond: PlayerBadLuckController.BadLuckTriggerType.HammerCall);
        }
        
        /// <summary>
        /// Default hooks do nothing, so overrides need not call base.
        /// </summary>
        public virtual void OnInit(DMG_FlyingHammer hammer)
        {
        }

        public virtual void OnHammerStopped(DMG_FlyingHammer hammer)
        {
            
        }

        public virtual void OnHammerUpdate(DMG_FlyingHammer hammer)
        {
            
        }

        public virtual void OnHammerHit(DMG_FlyingHammer hammer, Entity other, Vector2 direction)
        {
            
        }
        
        public virtual void OnHammerCall(DMG_FlyingHammer hammer)
        {
            
        }

        public virtual void OnHammerReturned(DMG_FlyingHammer hammer)
        {
            
        }
    }
}
