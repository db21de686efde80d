/*
 * Chicken behaviour. It offsets each hen's Spine animation by a random time, plays a sound when a
 * collider enters its trigger while the player has the enchanted corn talisman or golden egg
 * equipped, and marks a world flag and an achievement when the hen is killed. OnDestroy stops any
 * sound it started.
 */
using UnityEngine;
using yaga.code.engine;
using Spine.Unity;
using yaga.code.engine.systems;
using yaga.code.game.components;
using yaga.code.game.utils;
using yaga.code.engine.systems.physics;

using yaga.code.game.actions;
using yaga.code.engine.audio;
using NodeCanvas.Tasks.Actions;
using System;
using yaga.code.game.behaviours.progression;
using yaga.code.game.skins;
using yaga.code.game.combat;

namespace yaga.code.game.behaviours
{
    [RequireComponent(typeof(AnimationPlayback))]
    public class Hen : YagaBehaviour
    {
        [FMODUnity.EventRef]
        public string CornTalismanActivatedSound;
        AudioEventInstance currentActiveSound;

        public string chickenFlag;

		public override void GetReferences()
		{
			base.GetReferences();
			SkeletonAnimation spine = GetComponent<SkeletonAnimation>();
			// Advancing the skeleton by a random 0 to 1.5 seconds puts each hen at a different
			// animation phase.
			spine.Update(UnityEngine.Random.Range(0.0f, 1.5f));
		}

        // We extend to detect collision with the enchanted_corn talisman.
        void OnTriggerEnter2D(Collider2D collision)
		{
            // Any collider entering runs this check, not only the player. The break stops at the
            // first matching talisman, so one sound plays per entry.
            foreach(string talisman in YagaGame.CurrentGame.Player.Inventory.EquippedTalismans)
			{
                if(talisman == "talisman_enchanted_corn" || talisman == "objective_golden_egg")
				{
                    currentActiveSound = YagaAudioHelper.TryPlaySoundWithID(CornTalismanActivatedSound, gameObject, canPlayInThought: false, switchOffThought: false);
                    break;
				}
			}
		}

		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);
			if(eventId == (uint)CommonEventTypes.Killed)
			{
				// The flag named by chickenFlag is set to "killed".
				YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag(chickenFlag, "killed");
				YagaGame.CurrentGame.Achievements.KillChicken();
			}
		}

		public override void OnDestroy()
		{
            StopSound(currentActiveSound);
			base.OnDestroy();
		}

		/// <summary>
		/// Only a valid handle is stopped, released and cleared. The stop is immediate rather than
		/// a fade-out.
		/// </summary>
		void StopSound(AudioEventInstance savedEvent)
		{
			if (savedEvent.isValid())
			{
				savedEvent.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
				savedEvent.release();
				savedEvent.clearHandle();
			}
		}
    }
}
