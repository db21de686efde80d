/*
 * Turns an interaction into leaving the current chapter, after two gates: a chapter that must be
 * finished, and a bad-luck ambush that diverts the player. GetReferences caches the
 * InteractionPrompt, gives this instance a distinct event key and ensures a minimap exit icon.
 * OnUpdate then polls the persistent ON_GAMEPLAY_START event under that key, and the handler
 * re-activates the prompt. On INTERACTED, a refused or ambushed interaction returns early;
 * otherwise the chapter may be ended before the story system handles CrossroadsAction.
 */
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.enums;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class OpenCrossroadUIBehaviour : YagaBehaviour
    {
        public bool RequiresChapterFinished;
        public bool EndsCurrentChapter;
        public bool ShowEndConversation;
        public ChapterEndOptions CrossroadsAction = ChapterEndOptions.GoToCrossroads;
        public bool IgnoreBadLuckAmbush = false;

        private InteractionPrompt prompt;
        private string UniqueName = "OpenCrossroadUIBehaviour";

        override public void GetReferences()
        {
            base.GetReferences();
            prompt = GetComponent<InteractionPrompt>();
            // The instance ID suffix keeps several crossroads in one scene from sharing one key
            // with the persistent event system.
            UniqueName = "OpenCrossroadUIBehaviour" + GetInstanceID();

            var marker = GetComponent<MinimapIconMarker>();
            // An existing marker keeps its own icon; only a marker added here is set to Exit.
            if (marker == null)
            {
                marker = gameObject.AddComponent<MinimapIconMarker>();
                marker.MinimapIcon = MinimapIconType.Exit;
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            // Without Globals there is no event system to poll, so the frame is skipped.
            if (Globals.Instance == null)
            {
                return;
            }
            Globals.Instance.Events.ProcessPersistentEvents(EventNames.ON_GAMEPLAY_START, UniqueName, OnGameplayStart);
        }

        // We close eyes while the pipe cutscene is playing, however - if the player interacts with it
        // then, there's no longer a cutscene which in turn causes a blindfold until the dialog is closed.
        //
        // To circumvent that issue, once gameplay starts, we cancel the crossroads prompt if it's active.
        private void OnGameplayStart(YagaEventArgs eventArgs)
        {
            CancelTravel();
        }

        private void CancelTravel()
        {
            // Cancelling only calls Activate(true) on the cached prompt; it posts no event and
            // changes no chapter state.
            prompt.Activate(true);
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);

            if (eventId != EventNames.INTERACTED)
            {
                return;
            }

            InteractedWithEventArgs args = eventArgs as InteractedWithEventArgs;

            Entity source = args.SourceEntity;
            if (RequiresChapterFinished)
            {
                if (!YagaGame.CurrentGame.Narrative.IsActiveChapterFinished())
                {
                    // An unfinished chapter with no known source has no one to voice the refusal,
                    // so the travel is only cancelled.
                    if (source == null)
                    {
                        CancelTravel();
                        return;
                    }
                    else
                    {
                        // The refusal is shown as the source's own thought, with StaticPosition
                        // false, before the prompt is cancelled.
                        source.PostSelfEvent(EventNames.THINK_OUT_LOUD, new ThinkOutLoudEventArgs()
                        {
                            TextKey = "Dialogue.Ivan.QuestNotFinished",
                            Text = LocalizedStrings.GetString("Dialogue.Ivan.QuestNotFinished", false, 0),
                            ThinkerName = source.EntityName,
                            ThoughtOrigin = transform.position,
                            DistanceToForget = 3f,
                            TimeToForget = 2f,
                            StaticPosition = false
                        });
                        CancelTravel();
                        return;
                    }
                }
            }

            // Starts as true, so with no current map data the ambush check is skipped entirely.
            bool ignoresAmbush = true;
            if (YagaGame.CurrentGame.MapTransition.CurrentMapData != null)
            {
                ignoresAmbush = YagaGame.CurrentGame.MapTransition.CurrentMapData.IgnoreLikhoAmbush;
            }
            // The ambush fires only when neither this component nor the map ignores it, the source
            // exists and has CharacterStats, and BadLuckRatio is exactly 1. It then sends the
            // source to LikhoAmbushSpawnPoint and returns, so the chapter is not ended.
            if (!IgnoreBadLuckAmbush && !ignoresAmbush && source != null)
            {
                CharacterStats sourceStats = source.GetComponent<CharacterStats>();
                if (sourceStats != null && sourceStats.BadLuckRatio == 1)
                {
                    Globals.Instance.Events.PostPersistentEvent(EventNames.TRANSITION_TO_ANOTHER_ROOM, new TransitionToAnotherRoomEventArgs()
                    {
                        Entity = args.SourceEntity,
                        SpawnPointName = "LikhoAmbushSpawnPoint"
                    });
                    return;
                }
            }

            // Ending the chapter is optional, but HandleChapterEnd is reached on every interaction
            // that passed both gates.
            if (EndsCurrentChapter)
            {
                YagaGame.CurrentGame.Narrative.ActiveChapterEnd();
            }

            YagaGame.Stories.HandleChapterEnd(CrossroadsAction);
        }
    }
}
