/*
 * Turns a dormant NPC into a combatant when a dialogue outcome triggers it. Start caches the NPC's
 * behaviour tree, state, stats and child dialogue encounter, plus the combat encounter found under
 * its parent room. Trigger then uses these to start a fight or to kill the NPC outright, so Start
 * must have run before Trigger is called.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.behaviours.dialogue;
using NodeCanvas.BehaviourTrees;
using yaga.code.game.behaviours.dialogue.actors;
using yaga.code.game.map_generation;

public class HostileNPCBehaviour : YagaBehaviour, ITriggeredActor
{
    BehaviourTreeOwner behaviourTree;
    CharacterState charState;
    CharacterStats charStats;
    DialogueEncounter dialogueEncounter;
    CombatEncounter combatEncounter;
    int enemyLayer;

    void Start()
    {
        behaviourTree = GetComponent<BehaviourTreeOwner>();
        charState = GetComponent<CharacterState>();
        charStats = GetComponent<CharacterStats>();
        dialogueEncounter = GetComponentInChildren<DialogueEncounter>();
        YagaRoom combatEncounterRoom = GetComponentInParent<YagaRoom>();
        combatEncounter = combatEncounterRoom.GetComponentInChildren<CombatEncounter>();
        enemyLayer = LayerMask.NameToLayer("Enemy");
    }

    /// <summary>
    /// Only the first parameter is read, so an empty array throws. The dialogue encounter is hidden
    /// for every value, including "forfeit" and unmatched ones, which change nothing else.
    /// </summary>
    public void Trigger(params string[] parameters)
    {
        dialogueEncounter.gameObject.SetActive(false);
        switch (parameters[0])
        {
            case "fight":
                // Moving to the Enemy layer and enabling state, AI and movement is what makes the
                // NPC fight. These steps happen before the combat encounter starts.
                gameObject.layer = enemyLayer;
                charState.enabled = true;
                behaviourTree.enabled = true;
                entity.MovementEnable(true);
                combatEncounter.StartCombat();
                break;
            case "forfeit":
                break;
            case "die":
                gameObject.layer = enemyLayer;
                charStats.ForceKillEnemy();
                break;
        }
    }
}
