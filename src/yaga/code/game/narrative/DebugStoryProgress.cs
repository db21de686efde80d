/*
 * Debug overlay for story progress: the N key toggles a canvas that starts hidden, and each frame
 * the component calls the global event system's ProcessPersistentEvents for ActorSpawned events,
 * with EntitySpawned as the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.narrative
{
    public class DebugStoryProgress : MonoBehaviour
    {
        /// <summary>
        /// Fixed name that identifies this component to ProcessPersistentEvents on every Update
        /// call.
        /// </summary>
        private const string UniqueName = "narrative_debugger";

        public Text TextToUpdate;
        public Canvas DebugCanvas;
        
        // Start is called before the first frame update
        void Start()
        {
            DebugCanvas.enabled = false;
        }

        // Update is called once per frame
        void Update()
        {
            // GetKeyUp is true only in the frame N is released, so holding the key toggles the
            // canvas once.
            if (Input.GetKeyUp(KeyCode.N))
            {
                ShowHideCanvas();
            }

            Globals.Instance.Events.ProcessPersistentEvents(
                ((uint) GameEvents.GameEvent.ActorSpawned), UniqueName, EntitySpawned);
        }

        void ShowHideCanvas()
        {
            DebugCanvas.enabled = !DebugCanvas.enabled;
        }

        void UpdateDebugInfo()
        {
            TextToUpdate.text = String.Empty;
        }

        public void EntitySpawned(YagaEventArgs eventArgs)
        {
            var entityEvevntArgs = eventArgs as EntityRefEventArgs;

            if (entityEvevntArgs.entity.EntityName == "Ivan")
            {
            }
        }
    }
}
