/*
 * Gives a shield move a timed parry window. Starting TargetCombatMove resets a timer, and
 * OnFirstFrame buff events advance it by the holder's elapsed game time. The window opens at
 * TimeOfParryEvent and stays open for ParryWindowDuration more. A melee WasHit inside the window
 * calls ParryAttack. ParryAttack pushes back and stuns the attacker, posts a parry effect event
 * and can damage the attacker.
 */
using yaga.code.engine;
using UnityEngine;

using yaga.code.game.combat;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{

	internal class ShieldParryWindowImproved : BuffEffect
	{
        [Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
        public string TargetCombatMove;
        public float TimeOfParryEvent = 0.03f;
        public float ParryWindowDuration = 0.1f;
        public bool CancelShieldBlockOnParry;

        [Header("Parry Effects")]
		public float PushbackDistance = 1.0f;
		public float StunDuration = 1.0f;
		
		[Header("Damage Effect")]
		public float Damage;
		public string[] EnemyTags;



        /// <summary>
        /// Seconds of game time since the target move last started; reset in OnEntityEvents.
        /// </summary>
        private float timelapse;
		private bool shouldhandleParryEvent;
		private bool updateTimelapse;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            buffTarget.RegisterForEvents(OnEntityEvents);
        }


        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null,
            HitResultsEventArgs hitResults = null)
        {

            base.OnBuffEvent(eventId, buffTarget, other, hitResults);

            // The timer only advances while updateTimelapse is set. The move start sets it, and it
            // is cleared once an open window closes.
            if (updateTimelapse && eventId == BuffEvent.OnFirstFrame)
            {
                timelapse += YagaTime.GetElapsedGameTime(buffTarget);

                // With the defaults 0.03 and 0.1, the window opens on the first step where
                // timelapse is at least 0.03 and closes on the first step above 0.13. If one step
                // jumps from below 0.03 to past 0.13, neither branch fires and the window stays
                // shut for that move start.
                if (shouldhandleParryEvent && timelapse > TimeOfParryEvent + ParryWindowDuration)
                {
                    shouldhandleParryEvent = false;
                    updateTimelapse = false;
                }
                else if (!shouldhandleParryEvent && timelapse >= TimeOfParryEvent &&
                         timelapse < TimeOfParryEvent + ParryWindowDuration)
                {
                    shouldhandleParryEvent = true;
                }
            }
            
            // check parry event
			if (shouldhandleParryEvent && (eventId == BuffEvent.WasHit))
			{
				// Only melee hits with a known attacker are parried; the attacker's transform
				// becomes the parry target.
				if (hitResults != null && hitResults.IsMelee && hitResults.Attacker != null)
				{
					ParryAttack(buffTarget, hitResults.Attacker.transform);
				}
			}
        }

		public override void OnRemoved(Entity buffTarget)
		{
			base.OnRemoved(buffTarget);
            buffTarget.UnregisterFromEvents(OnEntityEvents);
		}
		
		private void OnEntityEvents(uint eventId, YagaEventArgs eventArgs)
		{
			if (eventId == (uint) YagaEvent.CombatMoveChanged)
			{
				CombatMoveEventArgs bea = (CombatMoveEventArgs) eventArgs;
				
				if (bea.Settings.Name == TargetCombatMove)
				{
					updateTimelapse = true;
                    
                    shouldhandleParryEvent = false;
                    timelapse = 0.0f;
				}
			}
		}
		
		private void ParryAttack(Entity source, Transform target)
		{
			// source is the buff holder, so this cancels the holder's own active move.
			if (CancelShieldBlockOnParry)
			{
				CombatMoves attackerCombatMoves = source.GetComponent<CombatMoves>();
				attackerCombatMoves.ForceCancelActiveMove( true );
			}

            CombatMoves combatMoves = target.GetComponent<CombatMoves>();
			combatMoves.ForceCancelActiveMove( true );
			
			// Apply damage to enemy
			var targetStats = target.GetComponent<behaviours.CharacterStats>();
			var sourceStats = source.GetComponent<behaviours.CharacterStats>();
			Entity targetEntity = target.GetComponent<Entity>();
			// The pushback direction comes from the holder's position and its strength from the
			// holder's Weight stat.
			targetEntity.PostSelfEvent((uint) YagaEvent.Pushback, new PushbackEventArgs
			{
				Distance = PushbackDistance,
				PusherPosition = source.transform.position,
				PushbackCurve = Globals.Instance.GameFeelTweakables.PushbackOnAttackedCurve,
				PusherWeight = sourceStats[Stat.Weight],
			});
			targetEntity.PostSelfEvent((uint) YagaEvent.Stunned, new StunnedEventArgs
			{
				Duration = StunDuration,
			});

			// Fire VFX
			Globals.Instance.Events.PostPersistentEvent((uint) YagaEvent.ParryEffect, new ParryEffectArgs()
			{
				Source =  source.transform,
				Target =  target,
			});

			
			// Damage is dealt only when it is nonzero and the attacker has every tag in EnemyTags,
			// and it is credited to the holder.
			if (Damage != 0.0f && targetEntity.HasAllTags(EnemyTags))
			{
                targetStats.DealDamage( Damage, false, source );
			}
		}
    }
}
