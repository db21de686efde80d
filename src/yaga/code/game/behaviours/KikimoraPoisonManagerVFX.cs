/*
 * Container for poison effect entities. It recycles its own object once all its children are gone,
 * and GoToDeathState sends a non-looping "death" animation change to each Entity in its hierarchy.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    internal class KikimoraPoisonManagerVFX : MonoBehaviour
    {
        public void Update()
        {
            if(this.transform.childCount == 0)
            {
                this.transform.Recycle();
            }
        }

        public void GoToDeathState()
        {
            foreach (Entity child in this.GetComponentsInChildren<Entity>())
            {
                child.PostSelfEvent(EventId.Animation_Change, new AnimationChangingEventArgs
                {
                    AnimationName = "death",
                    Loop = false
                });          
            }
        }
    }
}
