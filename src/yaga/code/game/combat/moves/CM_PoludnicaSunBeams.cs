/*
 * Drops a volley of sun beams around the current target when the configured animation event fires.
 * The beam count is chosen at move start from the caster's health ratio, so OnCombatMoveStart must
 * run before the event. A coroutine then spawns the beams one at a time and gives each one its
 * source entity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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

namespace yaga.code.game.combat.moves
{
    public class CM_PoludnicaSunBeams : CombatMoveScript
    {
        [YagaProperty("yaga.code.game.Strings+AnimationEvents.Values")]
        public string AnimationEvent = string.Empty;
        public GameObject SunBeam;
        public float BeamsOffset = 3f;
        public float BeamDelay = 0.2f;
        public int NoOfSunBeamsLevel_1 = 3;
        public int NoOfSunBeamsLevel_2 = 4;
        public int NoOfSunBeamsLevel_3 = 5;

        private int maxSunBeamCout;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
            var charStats = sourceEntity.GetComponent<CharacterStats>();
            // With the defaults, health below 0.33 gives 5 beams, below 0.66 gives 4, and anything
            // else gives 3.
            if(charStats.HealthRatio < 0.33f)
            {
                maxSunBeamCout = NoOfSunBeamsLevel_3;
            }
            else if(charStats.HealthRatio < 0.66f)
            {
                maxSunBeamCout = NoOfSunBeamsLevel_2;
            }
            else
            {
                maxSunBeamCout = NoOfSunBeamsLevel_1;
            }
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            if (eventName == AnimationEvent)
            {
                StartCoroutine(SpawnBeams());
            }
        }

        private IEnumerator SpawnBeams()
        {
            // The target position is read once, so later beams scatter around where the target
            // stood when the volley began, not where it moves to.
            var targetPos = (Vector2)state.CurrentTarget.transform.position;
            var beamPos = targetPos;

            for (int i = 0; i < maxSunBeamCout; i++)
            {
                // The first beam lands exactly on that point. Each later one gets a random offset
                // of up to BeamsOffset units.
                if (i != 0)
                {
                    beamPos = targetPos + RandomTargetOffset();
                }
                var go = SunBeam.Spawn(beamPos);
                var skyBeam = go.GetComponent<PoludnicaSkyBeamBehaviour>();
                skyBeam.SourceEntity = sourceEntity;

                // Example: 5 beams with a 0.2 s delay spawn at 0, 0.2, 0.4, 0.6 and 0.8 s.
                yield return new WaitForSeconds(BeamDelay);
            }
        }

        private Vector2 RandomTargetOffset()
        {
            return BeamsOffset * UnityEngine.Random.insideUnitCircle;
        }
    }
}
