/*
 * Inspector settings for an interaction prompt: two radii, the ButtonPrompt, a visual offset and
 * rotation, a localized text key and optional VFX entries.
 */
using System;
using System.Collections.Generic;
using yaga.code.engine;
using yaga.code.game.ui;
using UnityEngine;

namespace yaga.code.game.components
{
    class PromptData : YagaComponent
    {
        public float HighlightRadius;
        public float ActionRadius;
        public ButtonPrompt ButtonPrompt;
        public Vector3 VisualsOffset;
        public Vector3 VisualsRotation;

        [Header("Id of localized string")] public string TextKey;
        [Header("Optional vfx for the prompt")] public List<PromptVFX> VisualEffects;
        
        /// <summary>
        /// When the object is selected in the editor, draws HighlightRadius in yellow and
        /// ActionRadius in green. Multiplying by 0.5 halves the alpha as well as the colour.
        /// </summary>
        public void OnDrawGizmosSelected()
        {
            YagaDebug.DrawCircle(transform.position, HighlightRadius, Color.yellow * 0.5f);
            YagaDebug.DrawCircle(transform.position, ActionRadius, Color.green * 0.5f);
        }
    }

    [Serializable]
    class PromptVFX
    {
        public GameObject VFX;
        public Vector3 Offset;
        public int TargetOffset;
    }
}
