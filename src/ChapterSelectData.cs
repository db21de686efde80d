/*
 * Plain data object holding the chapter that one chapter-selection dialogue choice leads to.
 */
using NaughtyAttributes;
using UnityEngine;
using yaga.code.game.utils;
using yaga.code.game.scriptableobjects;
using yaga.code.game.scriptable_objects.narrative;
using yaga.code.game.scriptable_objects.sudice;
using yaga.code.game.ui.messagesystem;

public class ChapterSelectData
{
    public ChapterDefinition GoToChapter;
}
