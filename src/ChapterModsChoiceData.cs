/*
 * Plain data object that pairs a chosen chapter mod with the chapter it belongs to, as the payload
 * of one dialogue choice.
 */
using NaughtyAttributes;
using UnityEngine;
using yaga.code.game.utils;
using yaga.code.game.scriptableobjects;
using yaga.code.game.scriptable_objects.narrative;
using yaga.code.game.scriptable_objects.sudice;
using yaga.code.game.ui.messagesystem;

public class ChapterModsChoiceData
{
    public ChapterMod    SelectedMod;
    public ChapterDefinition GoToChapter;
}
