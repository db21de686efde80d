/*
 * Ends the narrative's active chapter when this object receives its own EntityKilled event. With
 * UseCondition off this always happens; with it on, only when the quest flag QuestId/FlagId
 * currently equals FlagValue.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

public class ActiveChapterEndOnDeath : YagaBehaviour
{
    [Header("Conditioned")]
    public bool UseCondition=false;
    public string QuestId;
    public string FlagId;
    public string FlagValue;

    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
    {
        base.OnSelfEvent(eventId, eventArgs);

        if (eventId == YagaEvents.EntityKilled)
        {
            if (UseCondition == false || (UseCondition == true && YagaGame.CurrentGame.Narrative.GetQuestFlag(QuestId, FlagId) == FlagValue))
            {
                YagaGame.CurrentGame.Narrative.ActiveChapterEnd();
            }
        }
    }
}
