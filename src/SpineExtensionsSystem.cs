/*
 * Holds an inspector-set enable radius on a system whose per-frame update does nothing.
 */
using Spine.Unity.AttachmentTools;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.spineExtensions;

public class SpineExtensionsSystem : YagaSystem
{
    public float EnableRadius = 15f;

    protected override void OnUpdate()
    {
    }
}
