/*
 * Controls Likho as a boss that stays passive until dialogue triggers the fight. Trigger("fight")
 * switches on its state, behaviour tree and movement, and removes god mode. It also shows the boss
 * health bar, moves Likho to the Enemy layer and starts its room's combat encounter. While
 * fighting, Likho spreads bad luck and drops poison clouds as it moves. The encounter's end stops
 * the bad luck and posts a request to re-enable boss dialogue. A later "disappear" trigger
 * unregisters from the encounter and plays the vanish animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.gameplay;
using yaga.code.game.map_generation;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class LikhoBehaviour : YagaBehaviour, dialogue.actors.ITriggeredActor
    {
        public GameObject StartDialogueSysRoot;
        public GameObject PoisonCloud;
        /// <summary>
        /// A rate per second; OnUpdate scales it by the elapsed game time of each frame.
        /// </summary>
        public float BadLuckPerSecond;
        public int BossPhase = 1;
        public float CloudTimer = 2;
        public float CloudDistance = 2;

        /// <summary>
        /// Where the last poison cloud was dropped; at first, the position when references were
        /// gathered.
        /// </summary>
        private Vector2 initialPos;
        private float timelapse;

        private CombatMoves cm;
        private CharacterStats stats;
        private CharacterState charState;
        private NodeCanvas.BehaviourTrees.BehaviourTreeOwner behaviourTree;
        private string UniqueName = "LikhoBehaviour";
        private yaga.code.engine.UI.ShowBossHealthBarOnStart showBossHealth;
        private CombatEncounter combatEncounter;

        private bool startStench = false;
        private bool isFighting = false;

        public override void GetReferences()
        {
            base.GetReferences();
            initialPos = transform.position;
            cm = GetComponent<CombatMoves>();
            stats = GetComponent<CharacterStats>();
            behaviourTree = GetComponent<NodeCanvas.BehaviourTrees.BehaviourTreeOwner>();
            charState = GetComponent<CharacterState>();
            showBossHealth = GetComponent<yaga.code.engine.UI.ShowBossHealthBarOnStart>();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            if (isFighting && stats)
            {
                if (stats.CurrentWillpower > 0)
                {
                    // Awarded only while Likho still has willpower. For example, 4 per second over
                    // a 0.25 s frame awards 1.
                    GameActions.AwardBadLuck(transform.position, BadLuckPerSecond * YagaTime.GetElapsedGameTime(entity));
                }
            }

            if (startStench && stats)
            {
                if (stats.CurrentWillpower > 0)
                {
                    //Spawn the poison cloud after moving a distance or after a timer
                    if (Vector2.Distance(initialPos, transform.position) > CloudDistance || timelapse > CloudTimer)
                    {
                        PoisonCloud.Spawn(transform.position);
                        initialPos = transform.position;
                        timelapse = 0;
                    }
                    timelapse += YagaTime.GetElapsedGameTime(entity);
                }
            }

        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            switch (eventId)
            {
                case HitEvent.ID:

                    //Hit while buffing itself. stagger for a moment.
                    if (cm != null && cm.ActiveCombatMove != null && cm.ActiveCombatMove.Settings.Name ==
                        "LikhoBuffSelf")
                    {
                        cm.ExecuteCombatMove("Staggered", "stagger");
                    }
                    break;

            }



        }


        private void OnCombatEvent(uint eventId, YagaEventArgs eventArgs)
        {
            switch (eventId)
            {
                case AfterCombatEvent.ID:
                    {
                        // Stops the bad-luck award in OnUpdate.
                        isFighting = false;

                        // Hands Likho back to boss dialogue, with run movement, in the room that
                        // contains it.
                        Globals.Instance.Events.PostPersistentEvent(
                        EnableBossDialogue.ID,
                        new EnableBossDialogueArgs
                        {
                            BossEntity = entity,
                            MovementType = behaviours.dialogue.BossMovementType.Run,
                            room = YagaRoom.GetParentRoom(transform)
                        });
                        break;
                    }
            }
        }

        public void IncreaseDamageLevel()
        {
            // Incremented before the skin is chosen. From the default of 1, the first call shows
            // damage_level2, the second damage_level3, and any later value falls back to
            // damage_level1.
            BossPhase++;
            var skeleton = GetComponent<Spine.Unity.SkeletonAnimation>();
            switch (BossPhase)
            {
                case 1: { skeleton.skeleton.SetSkin("damage_level1"); break; }
                case 2: { skeleton.skeleton.SetSkin("damage_level2"); break; }
                case 3: { skeleton.skeleton.SetSkin("damage_level3"); break; }
                default: { skeleton.skeleton.SetSkin("damage_level1"); break; }
            }
        }

        public void Trigger(params string[] parameters)
        {
            // Contains is a substring test, so any first parameter holding "fight" matches. The
            // two checks are independent, so one string holding both keywords runs both branches.
            if (parameters[0].Contains("fight"))
            {
                charState.enabled = true;
                behaviourTree.enabled = true;
                entity.MovementEnable(true);
                stats.GodMode = false;

                Globals.Instance.Events.PostPersistentEvent(
                    engine.UI.ShowBossHealthBarEvent.ID,
                    new ShowBossHealthBarEventArgs { Entity = entity, CharStats = GetComponent<CharacterStats>() });

                gameObject.layer = LayerMask.NameToLayer("Enemy");

                startStench = true;

                // The encounter is looked up in Likho's own room. OnCombatEvent is registered on
                // it so that AfterCombatEvent can end the fight; without an encounter, no combat
                // is started.
                combatEncounter = YagaRoom.GetComponentInSameRoom<CombatEncounter>(this.transform);
                if (combatEncounter)
                {
                    combatEncounter.Entity.RegisterForEvents(OnCombatEvent);
                    combatEncounter.StartCombat();
                }

                isFighting = true;

                //Deactivate dialogue trigger
                StartDialogueSysRoot.SetActive(false);
            }
            // Any of three spellings of the keyword is accepted.
            if (parameters[0].Contains("disappear") || parameters[0].Contains("dissappear") || parameters[0].Contains("dissapear"))
            {
                // Undoes the registration made in the fight branch.
                combatEncounter.Entity.UnregisterFromEvents(OnCombatEvent);
                entity.PostSelfEvent(
                    EntityChangeAnimationEvent.ID,
                    new AnimationChangingEventArgs
                    {
                        AnimationName = "disappear",
                        Loop = false,
                        DoNothingIfSameAnimation = true,
                    });
            }

        }

        private IEnumerator DelayedDialogueDisabling()
        {
            yield return new WaitForEndOfFrame();
            StartDialogueSysRoot.SetActive(false);
        }

        public void SetNextPhase()
        {
        }



    }
}
