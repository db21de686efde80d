/*
 * Runs the tutorial fight with Likho, which ends in a dialogue cutscene. The cutscene starts after
 * Likho's DamageDoneOnTargetEvent fires HitsCountOnIvan times, or after CombatDuration seconds of
 * Ivan's game time, whichever comes first. Trigger("fight") takes Ivan's entity from the dialogue
 * system's registered actor and activates Likho; Trigger("knives") plays a looping knife-polishing
 * animation. GoToCutscene freezes both fighters and hands control to the director. It passes a
 * fade-out routine that moves Ivan to SpawnPointOnEndCutscene and turns off his god mode, and an
 * end callback that awards an achievement and returns to gameplay.
 */
using PixelCrushers.DialogueSystem;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.UI;
using yaga.code.game.combat;
using yaga.code.game.components;
using yaga.code.game.enums;
using yaga.code.game.gameplay;
using yaga.code.game.map_generation;
using yaga.code.game.poi;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class LikhoTutorialBehaviour : YagaBehaviour, dialogue.actors.ITriggeredActor
    {
        public int HitsCountOnIvan = 5;
        public float CombatDuration = 120;
        public string EndingCutsceneId;
        [Strings.YagaProperty("yaga.code.game.Strings+SpawnPoints.Values")]
        public string SpawnPointOnEndCutscene;
        public GameObject StartDialogueSysRoot;

        private CharacterState charState;
        private NodeCanvas.BehaviourTrees.BehaviourTreeOwner behaviourTree;
        private CharacterStats stats;
        private CombatMoves cm;
        /// <summary>
        /// Counts hits only while combatStarted is true.
        /// </summary>
        private int currentHitNo;
        private Entity playerEntity;
        /// <summary>
        /// Accumulated from playerEntity's game time; Trigger("fight") sets playerEntity before
        /// combatStarted becomes true.
        /// </summary>
        private float timelapse;
        private bool combatStarted = false;

        public override void GetReferences()
        {
            base.GetReferences();
            stats = GetComponent<CharacterStats>();
            behaviourTree = GetComponent<NodeCanvas.BehaviourTrees.BehaviourTreeOwner>();
            charState = GetComponent<CharacterState>();
            cm = GetComponent<CombatMoves>();
        }

        private void Update()
        {
            if (combatStarted)
            {
                timelapse += YagaTime.GetElapsedGameTime(playerEntity);
                if (timelapse >= CombatDuration)
                {
                    // GoToCutscene clears combatStarted, so the timer and the hit count can end
                    // the fight only once.
                    GoToCutscene();
                }
            }
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            switch (eventId)
            {
                case DamageDoneOnTargetEvent.ID:
                    if (combatStarted)
                    {
                        currentHitNo++;
                        // An exact match: with the default of 5, the fifth damaging hit starts the
                        // cutscene.
                        if (currentHitNo == HitsCountOnIvan)
                        {
                            GoToCutscene();
                        }
                    }
                    break;
            }
        }

        public void Trigger(params string[] parameters)
        {

            if (parameters[0].Contains("fight"))
            {
                // Ivan must be registered with the dialogue system under "Ivan" so that the timer
                // has an entity to read.
                Transform actorOfDialogue = PixelCrushers.DialogueSystem.CharacterInfo.GetRegisteredActorTransform("Ivan");
                playerEntity = actorOfDialogue.GetComponent<Entity>();;

                //Deactivate dialogue trigger
                StartDialogueSysRoot.SetActive(false);

                charState.enabled = true;
                behaviourTree.enabled = true;
                entity.MovementEnable(true);

                gameObject.layer = LayerMask.NameToLayer("Enemy");

                combatStarted = true;
            }
            else if (parameters[0].Contains("knives"))
            {
                entity.PostSelfEvent(
                    EntityChangeAnimationEvent.ID,
                    new AnimationChangingEventArgs
                    {
                        AnimationName = "polish_knives",
                        Loop = true,
                        DoNothingIfSameAnimation = true,
                    });
            }
        }

        private IEnumerator CutsceneFadeOutRoutine()
        {
            // Waits one frame before moving Ivan to SpawnPointOnEndCutscene.
            yield return null;
            LevelRuntime.PlaceEntityAtSpawnPoint(playerEntity, SpawnPointOnEndCutscene);
            var playerStats = Globals.Instance.CurentGameState.GetPlayer(0).Entity.GetComponent<CharacterStats>();
            playerStats.GodMode = false;
        }
  
        private void YagaDirector_CutsceneFinished()
        {
            YagaGame.CurrentGame.Achievements.AwardAchievement("achievement.one_handed_blacksmith");
            //Send Ivan to the gameplay
            YagaGame.Director.StartGameplay(true);
        }

        private void DisableLickho()
        {
            // Turns off Likho's state, AI and movement, and cancels any move in progress so it
            // stays still for the cutscene.
            charState.enabled = false;
            behaviourTree.enabled = false;
            entity.MovementEnable(false);
            cm.ForceCancelActiveMove(false);
        }

        private void GoToCutscene()
        {
            combatStarted = false;
            DisableLickho();
            // Prevent Ivan from doing anything
            var player = Globals.Instance.CurentGameState.GetPlayer(0).Entity;
            if (player)
            {
                var playerCombatMoves = player.GetComponent<IvanCombatMoves>();
                // Buffered moves are dropped and the active move cancelled, then input is disabled
                // and movement stopped, so Ivan is frozen when the cutscene begins.
                playerCombatMoves.FlushBufferedMoves();
                playerCombatMoves.ForceCancelActiveMove(true);
                player.PostSelfEvent(EntityDisableInputEvent.ID, null);
                var playerUntargetable = player.GetComponent<MovementData>();
                playerUntargetable.StopMovement();
            }
            if (string.IsNullOrEmpty(EndingCutsceneId))
            {
                // This is the default, but we prefer to call from prefab
                EndingCutsceneId = @"cutscene_tutorial_likho";
            }
            // The fade-out routine and end callback are handed to the director together with the
            // state it should move to next: Gameplay, with the game overlay.
            SudiceEndCutsceneOptions options = new SudiceEndCutsceneOptions
            {
                callbackOnEnd = YagaDirector_CutsceneFinished,
                routineDuringFadeout = CutsceneFadeOutRoutine(),
                nextState = GameDirectorState.Gameplay,
                nextOverlayState = SudiceOverlayState.SudiceOverlayStateGame
            };
            YagaGame.Director.DoDialogueCutscene(EndingCutsceneId, options);
        }
    }
}
