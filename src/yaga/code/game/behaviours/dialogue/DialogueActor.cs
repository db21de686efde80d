/*
 * Extends the Dialogue System's DialogueActor component with game data: an InkId, the Entity it
 * represents and a 2D speech bubble offset.
 */
using System;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.enums;
using yaga.code.game.behaviours.dialogue.actors;

namespace yaga.code.game.behaviours.dialogue
{
    [Serializable]
    public class DialogueActor : PixelCrushers.DialogueSystem.DialogueActor
    {
        [Strings.YagaProperty("yaga.code.game.Strings+InkIds.Values")]
        public string InkId;
        public Entity Entity;
        public Vector2 SpeechBubbleOffset;
    }
}
