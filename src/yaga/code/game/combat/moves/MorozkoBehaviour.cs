/*
 * Controls the Morozko boss from dialogue into combat and death. Start caches its components and
 * creates the two minion lists. AddMinion then records each minion's transform and CharacterStats.
 * Trigger reacts to substrings of its first parameter. "postHitch" hides the boss's parent and
 * points the camera at the post-hitch scene. "fight" enables combat and starts the encounter.
 * "allow_passage" lowers the encounter's extra blockers and vanishes in a puff. On ENEMY_DIED, it
 * ends the active chapter, sets a quest flag, and force-kills the recorded minions one by one.
 */
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using NodeCanvas.BehaviourTrees;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.UI;
using yaga.code.game.behaviours;
using yaga.code.game.behaviours.dialogue.actors;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    public class MorozkoBehaviour : YagaBehaviour, ITriggeredActor
    {
        public GameObject vfxPuff;
        public GameObject DialogueSysRoot;
        public GameObject PostHitchDialogue;
        /// <summary>
        /// These are the CharacterStats of added minions. GetMinionsCount prunes this list, so it
        /// holds only live ones after a count.
        /// </summary>
        List<CharacterStats> MinionsRoot;
        /// <summary>
        /// These are the transforms of every added minion. They are never pruned and are used only
        /// when the boss dies.
        /// </summary>
        List<Transform> frostSprites;
        private CharacterState charState;
        private BehaviourTreeOwner behaviourTree;
        private ShowBossHealthBarOnStart showBossHealth;
        private CombatBlockerArena blockerArena;
        CombatEncounter combatEncounter;

        private void Start()
        {
            // AddMinion guards only MinionsRoot against null, so frostSprites must be created here
            // before the first minion is added.
            frostSprites = new List<Transform>();
            MinionsRoot = new List<CharacterStats>();
            behaviourTree = GetComponent<BehaviourTreeOwner>();
            charState = GetComponent<CharacterState>();
            showBossHealth = GetComponent<ShowBossHealthBarOnStart>();
            
        }

        public int GetMinionsCount()
        {
            if (MinionsRoot == null) return 0;

            // The list is walked backwards so RemoveAt does not skip the next entry. With
            // [destroyed, alive, 0 willpower], only the alive minion stays and the count is 1. The
            // == null check also catches destroyed Unity objects.
            for (int i = MinionsRoot.Count - 1; i >= 0; i--)
            {
                if (MinionsRoot[i] == null || MinionsRoot[i].CurrentWillpower <= 0)
                {
                    MinionsRoot.RemoveAt(i);
                }
            }
            return MinionsRoot.Count;
        }

        public void AddMinion(GameObject Minion)
        {
            if (MinionsRoot == null)
            {
                MinionsRoot = new List<CharacterStats>();
            }
            frostSprites.Add(Minion.transform);
            // A minion without CharacterStats adds null here, and the next GetMinionsCount drops
            // it.
            MinionsRoot.Add(Minion.GetComponent<CharacterStats>());
        }

        public void Trigger(params string[] parameters)
        {
            // Contains matches substrings, so one parameter holding several keywords runs several
            // branches in the order written. An empty parameter list throws here.
            if (parameters[0].Contains("postHitch"))
            {
               // The coroutine runs on the camera so hiding this object's parent does not stop it.
               ProCamera2D hostCamera = Globals.Instance.InGameCamera.GetComponent<ProCamera2D>();
               MonoBehaviour host = hostCamera ? (MonoBehaviour)hostCamera : this;
               host.StartCoroutine(DelayPostHitch());
            }

            if (parameters[0].Contains("fight"))
            {
                // The dialogue root is hidden before the state machine, behaviour tree, and
                // movement are enabled.
                DialogueSysRoot.SetActive(false);
                charState.enabled = true;
                behaviourTree.enabled = true;
                entity.MovementEnable(true);

                Globals.Instance.Events.PostPersistentEvent(EventIds.Boss.SHOW_BOSS_HEALTH_BAR,
                    new ShowBossHealthBarEventArgs()
                    {
                        Entity = entity,
                        CharStats = GetComponent<CharacterStats>()
                    });
                entity.MovementEnable(true);
                // The layer switch happens after the health bar event and before the encounter
                // starts.
                this.gameObject.layer = LayerMask.NameToLayer("Enemy");     
                StartCombat();
            }

            if (parameters[0].Contains("allow_passage"))
            {
                // Blockers are lowered before Teleport deactivates the parent.
                // GetComponentInChildren skips inactive objects by default.
                LowerBlocker();
                Teleport();
            }
        }

        void Teleport()
        {
            vfxPuff.Spawn(transform.position);
            // Deactivating the parent also hides this boss object and stops coroutines running on
            // it.
            transform.parent.gameObject.SetActive(false);
        }

        IEnumerator DelayPostHitch()
        {
            // The parent is hidden only after the current frame finishes, then the camera waits a
            // further .5 seconds before it gains the new target.
            yield return new WaitForEndOfFrame();
            transform.parent.gameObject.SetActive(false);
            yield return new WaitForSeconds(.5f);
            ProCamera2D proCamera = Globals.Instance.InGameCamera.GetComponent<ProCamera2D>();

            var cam_center = PostHitchDialogue.transform.FindDeepChild("scene_center");
            // Unity's bool checks skip the target when there is no ProCamera2D or no
            // "scene_center" under PostHitchDialogue.
            if (proCamera && cam_center)
            {
                proCamera.AddCameraTarget(cam_center, 1f, 1f);
            }
        }

        void LowerBlocker()
        {
            // The encounter is looked up from the grandparent once and cached. StartCombat shares
            // the same cache.
            if (combatEncounter == null)
            {
                combatEncounter = transform.parent.parent.GetComponentInChildren<CombatEncounter>();
            }

            if (combatEncounter != null)
            {
                foreach (var blocker in combatEncounter.AdditionalBlockers)
                {
                    blocker.Lower();
                }
            }
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            if (eventId == EventIds.Fight.ENEMY_DIED)
            {
                ActiveChapterEnd();
                SetStoryFlag();
                // The coroutine runs on this object, so it stops if the object is deactivated
                // first.
                StartCoroutine(SelfDestructFrozenSprites());
            }
        }

        void SetStoryFlag()
        {
            YagaGame.CurrentGame.Narrative.SetQuestFlag("ivan_main_quest", "morozkos_heart", "killed");
        }

        public void ActiveChapterEnd()
        {
            // When there is no active quest state, the chapter is left as it is.
            if (YagaGame.CurrentGame.Narrative.CurrentActiveQuestState == null)
                return;
            YagaGame.CurrentGame.Narrative.ActiveChapterEnd();
        }

        void StartCombat()
        {
            if (combatEncounter == null)
            {
                combatEncounter = transform.parent.parent.GetComponentInChildren<CombatEncounter>();
            }

            if (combatEncounter != null)
            {
                // The encounter is handed the boss's own transform.
                combatEncounter.StartNPCCombat(transform);
           }
        }

        IEnumerator SelfDestructFrozenSprites()
        {
            // Each surviving sprite is killed and then followed by a 0.3 second wait, so three
            // sprites finish about 0.6 seconds after the first kill. Destroyed entries are skipped
            // without waiting.
            for (int i = 0; i < frostSprites.Count; i++)
            {
                if (frostSprites[i] != null)
                {
                    frostSprites[i].GetComponent<CharacterStats>().ForceKillEnemy();
                    yield return new WaitForSeconds(0.3f);
                }
            }
        }
    }
}
