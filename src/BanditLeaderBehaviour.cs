/*
 * Lets the bandit leader turn from a dialogue partner into an enemy, or stand down, when a
 * dialogue trigger fires. Start finds the dialogue encounter and the nearest combat encounter, and
 * Trigger uses both. When a cutscene ends, the dialogue is hidden. The active chapter also ends if
 * the current quest has its brother_tied flag set.
 */
using UnityEngine;
using yaga.code.engine;
using NodeCanvas.BehaviourTrees;
using yaga.code.game.behaviours;
using yaga.code.game.behaviours.dialogue;
using yaga.code.game.behaviours.dialogue.actors;
using yaga.code.game.combat;
using yaga.code.game.utils;

public class BanditLeaderBehaviour : YagaBehaviour, ITriggeredActor
{
    private CharacterState charState;
    private BehaviourTreeOwner behaviourTree;
    private DialogueEncounter dialogueEncounter;
    private CombatEncounter combatEncounter;

    void Start()
    {
        behaviourTree = GetComponent<BehaviourTreeOwner>();
        charState = GetComponent<CharacterState>();
        dialogueEncounter = transform.parent.GetComponentInChildren<DialogueEncounter>();
        Transform parent = transform;
        combatEncounter = null;
        // Climbs one ancestor at a time and searches that ancestor's whole subtree. It stops at
        // the first ancestor whose subtree holds a CombatEncounter, or at the root, where the
        // field stays null.
        while (!combatEncounter && parent.parent)
        {
            parent = parent.parent;
            combatEncounter = parent.GetComponentInChildren<CombatEncounter>();
        }
    }

    public void Trigger(params string[] parameters)
    {
        // Only the first parameter is read, and values other than "fight" and "forfeit" do
        // nothing.
        if (parameters[0] == "fight")
        {
            gameObject.layer = LayerMask.NameToLayer("Enemy");
            charState.enabled = true;
            behaviourTree.enabled = true;
            dialogueEncounter.gameObject.SetActive(false);
            entity.MovementEnable(true);
            combatEncounter.StartCombat();
        } else if (parameters[0] == "forfeit")
        {
            dialogueEncounter.gameObject.SetActive(false);
        }
    }

    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
    {
        base.OnSelfEvent(eventId, eventArgs);
        if (eventId != EventIds.CUTSCENE_ENDED)
        {
            return;
        }

        dialogueEncounter.gameObject.SetActive(false);

        string questId = YagaGame.CurrentGame.Narrative.CurrentActiveQuestState.QuestId;
        // The flag is compared with the exact string "true", and any other value leaves the
        // chapter running.
        bool brotherTied = YagaGame.CurrentGame.Narrative.GetQuestFlag(questId, "brother_tied") == "true";
        if (brotherTied)
        {
            YagaGame.CurrentGame.Narrative.ActiveChapterEnd();
        }
    }
}
