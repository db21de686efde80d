/*
 * A hammer extension that reacts only to the first call after OnInit. It pays the bad-luck cost,
 * records the hammer's position, spawns the optional VFX there, and starts a countdown.
 * OnHammerUpdate adds the hammer entity's elapsed game time and spawns ToCreate at the recorded
 * position once Delay is reached.
 */
using UnityEngine;
using yaga.code.game.combat;
using yaga.code.engine;
using yaga.code.game.combat.damagers;
using yaga.code.game.utils;

namespace yaga.code.game.combat.datatypes
{
    [CreateAssetMenu(menuName = "Yaga/Crafting/HammerExtensions/SpawnOnCall")]
    public class HE_SpawnOnCall : HammerExtension
    {
        public GameObject ToCreate;
        public GameObject VFX;
        public float Delay = 0.2f;

        private bool StartCoutdownToSpawn = false;
        private bool shot = false;
        private float timelapse = 0;
        private Vector2 PositionOnCall;

        public override void OnInit(DMG_FlyingHammer hammer)
        {
            base.OnInit(hammer);
            StartCoutdownToSpawn = false;
            timelapse = 0;
            shot = false;
        }


        public override void OnHammerCall(DMG_FlyingHammer hammer)
        {
            // Later calls before the next OnInit do nothing and pay nothing.
            if (shot)
            {
                return;
            }
            
            PayBadLuckCost(hammer);

            // The position is captured at call time, so the spawn happens where the hammer was,
            // not where it is when the delay ends.
            PositionOnCall = hammer.transform.position;
            StartCoutdownToSpawn = true;
            shot = true;
            if (VFX != null)
            {
                VFX.Spawn(PositionOnCall);
            }

        }

        public override void OnHammerUpdate(DMG_FlyingHammer hammer)
        {
            base.OnHammerUpdate(hammer);
            if (StartCoutdownToSpawn == true)
            {
                timelapse += YagaTime.GetElapsedGameTime(hammer.Entity);
                // Example: with Delay 0.2 and frames of 0.15, the first update reaches 0.15 and
                // waits; the second reaches 0.3 and spawns.
                if (timelapse >= Delay)
                {
                    // The countdown stops after one spawn. Because shot stays true, no further
                    // spawn happens until OnInit resets it.
                    StartCoutdownToSpawn = false;
                    timelapse = 0;
                    ToCreate.Spawn(PositionOnCall);
                }
            }
        }
    }
}
