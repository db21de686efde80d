/*
 * A camera image effect that passes Strength to its material's "_Strength" property and blits the
 * camera image through that material; it also runs in edit mode.
 */
using yaga.code.game.behaviours;
using yaga.code.game.gameplay;
using yaga.code.game.utils;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace yaga.code.game.shaders
{
    [ExecuteInEditMode]
    internal class GrayscaleSmooth : ImageEffectBase
    {
        public float Strength = 1;

        // Called by camera to apply image effect
        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            // Strength is pushed every frame, so changes made in the inspector show at once.
            material.SetFloat("_Strength", Strength);
            Graphics.Blit(source, destination, material);
        }
    }
}
