/*
 * Turns an interaction on its own entity into a room transition request. The interacting entity
 * and the configured spawn point name are posted as a persistent TransitionToAnotherRoom event.
 * GetReferences must run first so the interaction prompt is cached.
 */
using yaga.code.engine;
using yaga.code.engine.devtools;
using yaga.code.engine.devtools.session_recovery;
using yaga.code.game.colliders;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours {
    internal class Portal : YagaBehaviour{

        [Strings.YagaProperty("yaga.code.game.Strings+SpawnPoints.Values")]
        public string TargetSpawnPoint;

        private InteractionPrompt prompt;

        public override void GetReferences() {
            base.GetReferences();
            prompt = GetComponent<InteractionPrompt>();
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs) {
            base.OnSelfEvent(eventId, eventArgs);
            if (eventId == GameplayEvents.EntityInteractedWith) {
                // The entity that interacted is passed on together with the spawn point name, so
                // the transition applies to whoever triggered the interaction.
                var ia = eventArgs as InteractedWithEventArgs;
                Globals.Instance.Events.PostPersistentEvent(GameplayEvents.TransitionToAnotherRoom, new TransitionToAnotherRoomEventArgs() {
                    Entity = ia.SourceEntity,
                    SpawnPointName = TargetSpawnPoint
                });
                prompt.Activate(true);
            }

        }
    }
}
