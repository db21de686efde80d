/*
 * Destroys the object named in parameter 1 among the direct children of the subject's parent, then
 * ends the command. Unity performs the destroy at the end of the frame.
 */
using System;
using UnityEngine;
using pelvetix;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandDestroyItem : SequencerCommand
    {
        public void Start()
        {
            Transform subjectTransf = GetSubject(0);
            string childObjName = GetParameter(1);
            Transform child = subjectTransf.parent.Find(childObjName);
            UnityEngine.Object.Destroy(child.gameObject);
            Stop();
        }
    }
}
