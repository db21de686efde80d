/*
 * Ghost NPC that dialogue drives through Trigger. A parameter containing "fight" swaps in the
 * combat behaviour tree and restarts it. It also enables the attack components, hides the
 * dialogue, shows the boss health bar, turns movement and colliders on, moves to the Enemy layer
 * and starts the room's combat encounter against this transform. "teleport" lowers the blockers,
 * fades to black and deactivates the parent after half a second, while "allow_passage" only lowers
 * the blockers. On death it records the quest flag and summary and ends the active chapter when a
 * quest state exists.
 */
using yaga.code.engine;
using yaga.code.game.behaviours.dialogue.actors;
using yaga.code.game.combat;
using yaga.code.game.map_generation;
using yaga.code.game.utils;
using NodeCanvas.BehaviourTrees;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace yaga.code.game.behaviours {
	public class GhostGypsyBehaviour : YagaBehaviour, ITriggeredActor
	{
		public string EncounterTarget = "Ivan";
		public MonoBehaviour[] attackComponents;
		public GameObject DialogueSysRoot;
		public BehaviourTreeOwner behaviourTree;
		public BehaviourTree behaviour;
		private CombatBlockerArena blockerArena;
		
		public void Trigger( params string[] parameters)
		{			
			// Only the first parameter is read. The checks use Contains and don't exclude each
			// other, so a value such as "fight_teleport" runs both branches.
			string param = parameters[0];

			if (param.Contains("fight"))
			{
                behaviourTree.behaviour = behaviour;
                // The owner is switched off and back on after the end of the frame, once the new
                // tree has been assigned.
                StartCoroutine(ResetBehaviourTree());
				
				foreach(MonoBehaviour enemyAi in attackComponents)
				{
					enemyAi.enabled = true;
				}

				DialogueSysRoot.SetActive(false);

				Globals.Instance.Events.PostPersistentEvent(Game.Events.ShowBossHealthBar, new ShowBossHealthBarEventArgs {
					Entity = entity,
					CharStats = GetComponent<CharacterStats>()
				});

				entity.MovementEnable(true);
				entity.CollidersEnable(true);
				
				gameObject.layer = LayerMask.NameToLayer("Enemy");
                
				StartCombat();
			}
			if (param.Contains("teleport"))
			{
				LowerBlocker();
                StartCoroutine(Teleport());
			}
			if(param.Contains("allow_passage"))
            {
				LowerBlocker();
            }
		}
		private IEnumerator Teleport()
        {
			FadeToBlack();

			yield return new WaitForSeconds(0.5f);
			// The parent object is deactivated rather than this one, half a second after the fade
			// starts.
			transform.parent.gameObject.SetActive(false);
		}
		private void FadeToBlack()
		{
			Globals.Instance.CameraTransitions.QuestFadeToBlack();
		}

		private IEnumerator ResetBehaviourTree()
        {
            behaviourTree.enabled = false;
            yield return new WaitForEndOfFrame();
            behaviourTree.enabled = true;
        }

		private void DisableDialogue()
        {
			DialogueSysRoot.SetActive(false);
        }

		private void LowerBlocker()
        {
			// The encounter is searched for among the children of the transform three parents up;
			// if there is none, no blocker is lowered.
			CombatEncounter encounter = transform.parent.parent.parent.GetComponentInChildren<CombatEncounter>();
			if (encounter != null)
            {
				foreach (CombatBlocker Blocker in encounter.AdditionalBlockers)
				{
					Blocker.Lower();
				}
			}
		}

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);
			if (eventId == Entity.EventDeath)
            {
				SetStoryFlag();
				ActiveChapterEnd();
			}
		}

		public void ActiveChapterEnd()
        {
			// With no active quest state, the chapter is not ended.
			if(YagaGame.CurrentGame.Narrative.CurrentActiveQuestState == null)
            {
				return;
            }
			YagaGame.CurrentGame.Narrative.ActiveChapterEnd();
		}

		private void StartCombat()
        {
			YagaRoom room = GetComponentInParent<YagaRoom>();
			CombatEncounter ce = room.GetComponentInChildren<CombatEncounter>();
			if (ce != null)
            {
				// The encounter is started with this NPC's transform.
				ce.StartNPCCombat(transform);
            }
        }

		private void SetStoryFlag()
		{
			YagaGame.CurrentGame.Narrative.SetQuestFlag("ivan_main_quest", "ghost_gypsy", "soldier_helped");
			YagaGame.CurrentGame.Narrative.SetQuestSummary("GhostGypsy", "done");
		}
    }
}
