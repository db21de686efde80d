/*
 * Turns a dialogue encounter into a fight and then removes the actor. Start caches the room's
 * combat encounter, its collider, the sibling dialogue encounter and the Spine skeleton entity, so
 * Trigger must not run before Start. A combat trigger hides the dialogue, enables the combat
 * collider and starts combat. It then either leaves at once or polls a quest condition every
 * second and leaves once that condition holds.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.map_generation;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors {

    public class Bearcub : YagaComponent, ITriggeredActor
    {

        /// <summary>
        /// Used both as the trigger keyword and as the Spine animation name, so the two must stay
        /// identical.
        /// </summary>
        private const string AnimationDeath = "death";

        /// <summary>
        /// Polled once a second after combat starts, and only when goAwayPostCombat is set.
        /// </summary>
        public QuestStateCondition Condition;
        public bool goAwayPostCombat;
        public GameObject Vfx;

        private CombatEncounter combatEncounter;
        private DialogueEncounter dialogueEncounter;
        private BoxCollider2D combatCollider;
        private SkeletonAnimation skeleton;
        private  Entity skeletonEntity;

        // Start is called before the first frame update
        void Start()
        {
            // The combat encounter is looked up under the enclosing YagaRoom, not under this
            // actor, so the room must contain one.
            combatEncounter = GetComponentInParent<YagaRoom>().GetComponentInChildren<CombatEncounter>();
            combatCollider = combatEncounter.GetComponent<BoxCollider2D>();
            // The true argument includes inactive children, so the dialogue encounter is still
            // found after it has been switched off.
            dialogueEncounter = transform.parent.GetComponentInChildren<DialogueEncounter>(true);
            skeleton = GetComponentInChildren<SkeletonAnimation>();
            skeletonEntity = skeleton.GetComponent<Entity>();
        }

        public void Trigger(params string[] parameters)
        {
            // Reads the first parameter without a length check, so callers must always pass one;
            // unknown keywords do nothing.
            switch(parameters[0])
            {
                // Both keywords start the same combat.
                case "combat":
                case "call_momma":
                    StartCombat();
                    break;
                case AnimationDeath:
                    // Plays the death animation once, without looping.
                    skeletonEntity.ChangeAnimation(AnimationDeath, loop: false);
                    break;
            }
        }

        private void StartCombat()
        {
            dialogueEncounter.gameObject.SetActive(false);
            // The combat collider is enabled before combat starts.
            combatCollider.enabled = true;
            combatEncounter.StartCombat();

            if (goAwayPostCombat)
            {
                StartCoroutine(GoAwayPostCombat());
            }
            else 
            {
                GoAwayNow();
            }
        }

        /// <summary>
        /// Checks the quest condition once per second while the flag is set. CombatOver clears
        /// goAwayPostCombat, which ends the loop on its next check.
        /// </summary>
        private IEnumerator GoAwayPostCombat()
        {
            while (goAwayPostCombat)
            {
                yield return new WaitForSeconds(1f);
                bool isValidCondition = YagaGame.CurrentGame.Narrative.CheckQuestConditionValid(Condition);
                if (isValidCondition)
                {
                    CombatOver();
                }
            }
        }

        private void GoAwayNow()
        {
            CombatOver();
        }

        public void CombatOver()
        {
            // The teleport effect is optional; without Vfx the parent object is simply hidden.
            if (Vfx) {
                // play vfx for teleporting away
                GameObject vfxObj = Vfx.Spawn();
                vfxObj.transform.position = transform.position;
            }
            goAwayPostCombat = false;
            // Deactivating the parent removes the actor together with its sibling encounters.
            transform.parent.gameObject.SetActive(false);
        }
    }
}
