/*
 * Controls the Rusalka enemy: it teleports after being hit and becomes an active combatant once
 * its transformation animation finishes. A Hit only sets a flag. OnUpdate then waits until no
 * combat move is running and willpower is above zero before it starts the teleport move. The
 * transformation's Complete event shows the boss health bar and enables its state, behaviour tree
 * and movement. It also switches the Rusalka to the Enemy layer, hides the dialogue and starts the
 * parent combat encounter.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.utils;
using yaga.code.game.behaviours.dialogue.actors;
using yaga.code.game.behaviours.dialogue;
using NodeCanvas.BehaviourTrees;
using yaga.code.engine.UI;

namespace yaga.code.game.behaviours
{
    public class RusalkaBehaviour : YagaBehaviour, ITriggeredActor
    {
        private CombatMoves cm;
        /// <summary>
        /// Stays set across frames until a teleport can start, so several hits before then still
        /// give only one teleport.
        /// </summary>
        bool teleportOnNextOcasion = false;
        BehaviourTreeOwner behaviourTree;
        CharacterState charState;
        CharacterStats charStats;
        ShowBossHealthBarOnStart showBossHealth;
        DialogueEncounter dialogueEncounter;

        public RusalkaBehaviour() { }

        public override void GetReferences()
        {
            base.GetReferences();
            cm = GetComponent<CombatMoves>();
            behaviourTree = GetComponent<BehaviourTreeOwner>();
            charState = GetComponent<CharacterState>();
            charStats = GetComponent<CharacterStats>();
            showBossHealth = GetComponent<ShowBossHealthBarOnStart>();
            // Needs a parent; the dialogue encounter is searched among the parent's children, so
            // it may sit on a sibling object.
            dialogueEncounter = transform.parent.GetComponentInChildren<DialogueEncounter>();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            if (teleportOnNextOcasion && cm.ActiveCombatMove == null && charStats.CurrentWillpower > 0)
            {
                teleportOnNextOcasion = false;
                cm.ExecuteCombatMove("RusalkaTeleport", "disappear");
            }
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == YagaEvents.Hit && !teleportOnNextOcasion)
            {
                teleportOnNextOcasion = true;
            }
            if(eventId == YagaEvents.AnimationEvent)
            {
                AnimationEventArgs animArgs = eventArgs as AnimationEventArgs;
                if(animArgs.AnimationName == "transformation" && animArgs.AnimationEvent == "Complete")
                {
                    TransformationDone();
                }
            }
        }

        public void Trigger(params string[] parameters)
        {
            
        }

        void TransformationDone()
        {
            //Activar lifeBar
            Globals.Instance.Events.PostPersistentEvent(YagaEvents.ShowBossHealthBar, new ShowBossHealthBarEventArgs()
            {
                Entity = entity,
                CharStats = GetComponent<CharacterStats>()
            });
            //Activar behaviour tree
            charState.enabled = true;
            behaviourTree.enabled = true;
            entity.MovementEnable(true);
            gameObject.layer = LayerMask.NameToLayer("Enemy");
            dialogueEncounter.gameObject.SetActive(false);
            StartCombat();
        }

        void StartCombat()
        {
            CombatEncounter combatEncounter = GetComponentInParent<CombatEncounter>();

            // Combat starts only if a CombatEncounter exists on this object or a parent; without
            // one the Rusalka is enabled, but no encounter is started.
            if(combatEncounter != null)
            {
                combatEncounter.StartNPCCombat(transform);
            }

        }
    }
}
