/*
 * Gives one shovel animation of the buff holder a hit area, and sometimes ends the shovel move
 * early when that area touches something. Entity events toggle a lazily spawned damager: it shows
 * while the current animation is TargetAnimation and hides on any other animation or on HitObject.
 * Separately, OnUpdate accumulates game time and arms a touch test once every JumpUpTickDuration.
 * A HasTouchedOther while the damager is visible uses up that arm and, with ChanceForJump, calls
 * EndLoop on the active CM_IvanShovel. OnApply registers the event handler and OnRemoved
 * unregisters it, so the two must be paired.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;
using static yaga.code.game.Strings;

namespace yaga.code.game.buffs
{
    class FoolishShovelBehaviour : BuffEffect
    {
        [YagaProperty(typeof(Strings.CombatMoveNames))]
        public string TargetCombatMove;
        public string TargetAnimation;
        /// <summary>
        /// Layer mask handed to the spawned damager in Configure.
        /// </summary>
        public LayerMask TargetLayer;
        /// <summary>
        /// Seconds of game time between arming the touch test.
        /// </summary>
        public float JumpUpTickDuration = 1f;
        [Range(0f, 1f)]
        public float ChanceForJump = 0.25f;

        private behaviours.CharacterState state = null;
        private CombatMoves cm = null;
        private Entity buffTarget;
        /// <summary>
        /// Created on first use and then reused, being only enabled or disabled afterwards.
        /// </summary>
        private GameObject damagerInstance = null;
        private float timelapse = 0f;
        /// <summary>
        /// Set when the tick timer elapses and cleared by the next qualifying touch, whether or not
        /// the jump roll succeeds.
        /// </summary>
        private bool testForTouching = false;

        public FoolishShovelBehaviour()
        {

        }

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            this.buffTarget = buffTarget;
            // IvanCombatMoves is stored in the CombatMoves field, so cm is null on entities
            // without that component.
            cm = buffTarget.GetComponent<IvanCombatMoves>();
            state = buffTarget.GetComponent<behaviours.CharacterState>();
            buffTarget.RegisterForEvents(OnEntityEvents);
        }

        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            buffTarget.UnregisterFromEvents(OnEntityEvents);
            // The damager stays spawned but is hidden when the buff ends.
            if (damagerInstance)
            {
                damagerInstance.SetActive(false);
            }
        }

        private void OnEntityEvents(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == (uint)YagaEvents.CharacterAnimationChanged)
            {
                AnimationChangingEventArgs aca = eventArgs as AnimationChangingEventArgs;
                if(aca.AnimationName == TargetAnimation)
                {
                    // The first matching animation spawns the damager and later ones reuse it.
                    if(damagerInstance == null)
                    {
                        damagerInstance = SpawnDamager();
                    }
                    damagerInstance.SetActive(true);
                }
                else if(damagerInstance && damagerInstance.activeInHierarchy && aca.AnimationName != TargetAnimation)
                {
                    damagerInstance.SetActive(false);
                }
            }

            if (eventId == (uint)YagaEvents.HitObject)
            {
                if (damagerInstance && damagerInstance.activeInHierarchy)
                {
                    damagerInstance.SetActive(false);
                }
            }
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            base.OnBuffEvent(eventId, buffTarget, other, hitResults);

            if(eventId == BuffEvent.OnUpdate && !testForTouching)
            {
                // The timer only runs while the test is unarmed. With 0.4 s frames and a
                // one-second tick it reads 0.4, 0.8, then 1.2, which arms the test and resets to
                // 0, dropping the extra 0.2.
                timelapse += YagaTime.GetElapsedGameTime(buffTarget);
                if(timelapse >= JumpUpTickDuration)
                {
                    testForTouching = true;
                    timelapse = 0f;
                }
            }

            // Touches count only while the test is armed and the damager is showing.
            if(eventId == BuffEvent.HasTouchedOther && testForTouching && damagerInstance && damagerInstance.activeInHierarchy)
            {
                // The jump roll also needs an active combat move that carries a CM_IvanShovel
                // component.
                if (MathHelpers.Chance01(ChanceForJump) && cm && cm.ActiveCombatMove)
                {
                    combat.moves.CM_IvanShovel shovelMove = cm.ActiveCombatMove.GetComponent<combat.moves.CM_IvanShovel>();
                    if (shovelMove)
                    {
                        shovelMove.EndLoop();
                    }
                }
                testForTouching = false;
            }
        }

        /// <summary>
        /// Spawns the "Circular" damager under the buff target and places it at this effect's
        /// position. Its attack values come from the target and from the Damager component on this
        /// effect's own object, which therefore has to be present.
        /// </summary>
        private GameObject SpawnDamager()
        {
            DamagerID dmgr = Globals.Content.Damagers.GetById("Circular");
            DamagerID instance = dmgr.Spawn<DamagerID>(buffTarget.transform);
            instance.transform.position = this.transform.position;

            var dmgrBehaviour = instance.GetComponent<DamagerAttackScript>();
            var dmgrOrigin = this.GetComponent<Damager>();
            var av = CombatRules.ComputeAttackValues(buffTarget, dmgrOrigin, null);

            dmgrBehaviour.SetProperties(dmgrOrigin.DamagerData, av, new CombatMoveInstanceData(), 1f);
            dmgrBehaviour.Configure(buffTarget, new CombatMoveData(), Vector2.zero, TargetLayer);

            return instance.gameObject;
        }
    }
}
