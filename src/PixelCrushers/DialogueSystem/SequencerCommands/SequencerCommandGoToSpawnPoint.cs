using UnityEngine;
using yaga.code.engine;
using yaga.code.game.user_data.states;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    /// <summary>
    /// Ends the conversation and moves the subject to the named spawn point in the next room.
    /// </summary>
    public class SequencerCommandGoToSpawnPoint : SequencerCommand
    {
        public void Start()
        {
            Transform subject = GetSubject(0);
            Entity entity = subject != null ? subject.GetComponent<Entity>() : null;
            string spawnPoint = GetParameter(1);

            // A missing subject or empty spawn point name ends the command without a transition.
            if (subject == null || string.IsNullOrEmpty(spawnPoint))
            {
                Stop();
                return;
            }

            //Stop the conversation because if it continues to show new text, the fade to black overlay
            //might not trigger the actual room transition(cause the text is considered not continued)
            Stop();
            // Stopping before posting the event keeps dialogue text from blocking the room change.
            DialogueManager.StopConversation();
            Globals.Instance.Events.PostPersistentEvent(
                (uint)DaemonEvent.TransitionToNextRoomEvent,
                new TransitionToAnotherRoomEventArgs
                {
                    Entity = entity,
                    SpawnPointName = spawnPoint
                });
        }
    }
}
