/*
 * Plain data object pairing a chosen death option with the player entity it applies to, as a
 * dialogue-choice payload.
 */
using NaughtyAttributes;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;
using yaga.code.game.scriptableobjects;
using yaga.code.game.scriptable_objects.narrative;
using yaga.code.game.scriptable_objects.sudice;
using yaga.code.game.ui.messagesystem;

public class DeathChoiceData {
    public DeathOptionSubtypeData Choice;
    public Entity PlayerEntity;
} 
