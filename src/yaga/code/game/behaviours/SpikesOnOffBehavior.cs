/*
 * Switches spikes on and off in a cycle driven by game time and animation events. After
 * TimeBeforeStart the spikes appear at once, and each appear turns the damager on. The end of
 * appear turns it off and plays death. The end of death starts the off timer, and TimeBettwenOnOff
 * must pass before the next appear.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat;

namespace yaga.code.game.behaviours
{
    class SpikesOnOffBehavior : SpikesBehaviour
    {
        public float TimeBeforeStart = 0;
        bool SpikesAreOff = true;
        public float TimeBettwenOnOff;
        private float startTimelapse = 0;
        private float timelapse = 0;
        private DamagerAttackScript attackScript;
        private bool startCycle;

        public SpikesOnOffBehavior()
        { }

        protected override void OnGlobalsLoaded()
        {
            base.OnGlobalsLoaded();
            // The attack script is looked up among this object and its children and disabled, so
            // the spikes hurt nothing until the first appear.
            attackScript = GetComponentInChildren<DamagerAttackScript>();
            attackScript.enabled = false;
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            
            if (!startCycle && startTimelapse >= TimeBeforeStart)
            {
                startCycle = true;
                // Presetting the full interval makes CycleUpdate, on this same frame, trigger
                // appear at once; with TimeBeforeStart 2, the spikes first show at about 2 s of
                // game time.
                timelapse = TimeBettwenOnOff; //Appear first time!
            }
            else
                startTimelapse += YagaTime.GetElapsedGameTime(entity);

            if(startCycle)
                CycleUpdate();
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            switch (eventId)
            {
                case YagaEvents.AnimationEvent:
                    var animArgs = eventArgs as AnimationEventArgs;
                    if (animArgs.AnimationName == "appear" && animArgs.AnimationEvent == "Complete")
                    {
                        attackScript.enabled = false;
                        entity.ChangeAnimation("death", false); //reverse
                    }

                    if (animArgs.AnimationName == "death" && animArgs.AnimationEvent == "Complete")
                    {
                        SpikesAreOff = true;
                    }
                    break;
            }
        }

        private void CycleUpdate()
        {
            // The timer only runs while the spikes are off, so the appear and death animations add
            // their length to each cycle.
            if (SpikesAreOff)
                timelapse += YagaTime.GetElapsedGameTime(entity);

            if (SpikesAreOff && timelapse >= TimeBettwenOnOff) //Appear
            {
                timelapse = 0;
                attackScript.enabled = true;
                SpikesAreOff = false;
                entity.ChangeAnimation("appear", false);
            }
        }
    }
}
