/*
 * Question id plus an ordered list of text/payload choices for a dialogue. AddChoice creates the
 * list when it is null, because a default-constructed struct has no list.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.game.ui.messagesystem.objects;

public struct SudiceDialogueChoiceSet
{
    public string QuestionId;
    public List<SudiceDialogueChoice> Choices;

    public SudiceDialogueChoiceSet(string question)
    {
        QuestionId = question;
        Choices = new List<SudiceDialogueChoice>();
    }

    public void AddChoice(string Text, object Data)
    {
        if (Choices == null)
        {
            Choices = new List<SudiceDialogueChoice>();
        }
        Choices.Add(new SudiceDialogueChoice{Text = Text, Data = Data});
    }
}
