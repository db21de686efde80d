/*
 * Controls a group of minion actors through dialogue triggers. crazy_talk turns on the dialogue of
 * the CrazyManBehaviour in the same room. fight arms the minions, hides the room's dialogue and
 * starts the encounter. teleport fades the screen, then hides the dialogue and every minion. Room
 * lookups go through the enclosing YagaRoom or this object's grandparent.
 */
using UnityEngine;
using DG.Tweening;
using yaga.code.game.behaviours.dialogue;
using yaga.code.game.behaviours.dialogue.actors;
using yaga.code.game.combat;
using yaga.code.game.utils;
using yaga.code.game.map_generation;
using yaga.code.engine;
using yaga.code.engine.systems;

namespace yaga.code.game.behaviours
{
    public class PolevikMinionBehaviour : YagaBehaviour, ITriggeredActor
    {
        public Minions[] minions;
        public GameObject DialogueSysRoot;
        private CombatMoves cm;
        private CharacterStats stats;
        private CombatBlockerArena blockerArena;
        private CombatEncounter combatEncounter;
        private GameObject dialogueEnc;
        public override void GetReferences()
        {
            base.GetReferences();
            cm = GetComponent<CombatMoves>();
            stats = GetComponent<CharacterStats>();
        }
        
        void Update()
        {
           
        }

        /// <summary>
        /// Only parameters[0] is tested, with independent substring checks, so one string can match
        /// several branches.
        /// </summary>
        public void Trigger(params string[] parameters)
        {
            
      
            
            if (parameters[0].Contains("crazy_talk"))
            {
                YagaRoom Room = transform.GetComponentInParent<YagaRoom>();
                CrazyManBehaviour Cazierman = Room.GetComponentInChildren<CrazyManBehaviour>();
                Cazierman.EnableDialogue();
            }

            if (parameters[0].Contains("fight"))
            {
                for (int i = 0; i < minions.Length; i++)
                {
                    for (int j = 0; j < minions[i].attackComponents.Length; j++)
                    {
                        // Attack components are flipped rather than set, and each minion also gets
                        // movement and the Enemy layer.
                        minions[i].attackComponents[j].enabled = !minions[i].attackComponents[j].enabled;
                        minions[i].Entity.MovementEnable(true);
                        minions[i].gameObject.layer = LayerMask.NameToLayer("Enemy");
                    }
                }
                
                // The dialogue encounter found in the room is cached; if none is found, an earlier
                // cached one is still hidden.
                YagaRoom Room = transform.GetComponentInParent<YagaRoom>();
                DialogueEncounter dial = Room.GetComponentInChildren<DialogueEncounter>();
                if (dial!=null)
                {
                    dialogueEnc = dial.gameObject;
                }

                if (dialogueEnc!=null)
                {
                    dialogueEnc.SetActive(false);
                }
               
               DisableDialogue();
                StartCombat();
            }
            if (parameters[0].Contains("teleport"))
            {
                StartCoroutine(Teleport());
              

            }
        }

        void StartCombat()
        {
            // The encounter is looked up once under the grandparent and reused by later fight
            // triggers.
            if (combatEncounter == null)
            {
                combatEncounter = transform.parent.parent.GetComponentInChildren<CombatEncounter>();
            }
            
            if (combatEncounter != null)
            {
                combatEncounter.StartNPCCombat(transform);
            }
        }
        void EndCombat()
        {
            if (blockerArena != null)
            {
                blockerArena.Lower();
            }
        }

        /// <summary>
        /// Requests the fade, waits half a second of scaled time, then hides the dialogue and the
        /// minions so they vanish after the fade has begun.
        /// </summary>
        System.Collections.IEnumerator Teleport()
        {
            FadeToBlack();
            yield return new WaitForSeconds(0.5f);
            
            DisableDialogue();
            DisableActor();

           
        }

        void DisableActor()
        {
            for (int i = 0; i < minions.Length; i++)
            {
               minions[i].gameObject.SetActive(false);
            }
            
        }
        void FadeToBlack()
        {
          Globals.Instance.CameraTransitions.QuestFadeToBlack();
        }

        void DisableDialogue()
        {
            DialogueSysRoot.SetActive(false);
        }
    }
   
}
