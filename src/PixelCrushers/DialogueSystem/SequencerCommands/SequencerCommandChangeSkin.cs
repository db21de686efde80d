/*
 * Switches the subject entity's Spine skeleton to the skin named in parameter 1, then ends at
 * once.
 */
using UnityEngine;
using Spine.Unity;
using yaga.code.engine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandChangeSkin : SequencerCommand
    {
        private Entity subjectEntity = null;
        private string skin;
        private SkeletonAnimation skeleton;

        public void Start()
        {
            subjectEntity = GetSubject(0).GetComponent<Entity>();
            skeleton = subjectEntity.GetComponent<SkeletonAnimation>();
            // The SkeletonAnimation may sit on the entity itself or on a child, so the children
            // are searched when the root has none.
            if (skeleton == null)
            {
                skeleton = subjectEntity.GetComponentInChildren<SkeletonAnimation>();
            }

            skin = GetParameter(1);
            skeleton.skeleton.SetSkin(skin);
            Stop();
        }
    }
}
