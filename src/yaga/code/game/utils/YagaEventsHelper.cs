using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game;
using yaga.code.game.behaviours;
using yaga.code.game.scriptableobjects;
using yaga.code.game.enums;
using yaga.code.game.scriptableobjects.datatypes;

namespace yaga.code.game.utils
{
    public static class YagaEventsHelper 
    {
        const uint UpdateNavGraphEvent = 405;
        const uint BadLuckTriggerEvent = 509;
        const uint AnimationChangingEvent = 601;
        const uint ShakeCameraEvent = 706;
        const uint UIRequestedEvent = 801;
        const uint UISoundEvent = 805;
        const uint TipIndicatorRequestedEvent = 832;

        /// <summary>
        /// Without Globals.Instance the event is logged and dropped, so a caller can't tell it
        /// wasn't delivered.
        /// </summary>
        public static void PostEventS(uint eventID, YagaEventArgs args = null)
        {

            if(Globals.Instance!=null)
            {
                Globals.Instance.Events.PostPersistentEvent(eventID, args);
            }
            else
            {
                YagaDebug.LogWarning("Trying to post event without Globals.Instance. EventId: "+eventID);
            }
        }

        public static void PostUISoundEvent(UISfx soundId)
        {
            // Unlike PostEventS, a missing Globals.Instance is skipped here with no warning.
            if(Globals.Instance!=null)
            { 
                Globals.Instance.Events.PostPersistentEvent(UISoundEvent, new UISoundEventArgs() { UiSoundID = soundId });
            }
        }

        public static void PostAddMenuEvent(PlayerController pc, string menuName, YagaEventArgs overrideArgs = null, bool isFirstMenu = false)
        {
            // When overrideArgs is given, menuName, pc and isFirstMenu are all ignored.
            if (overrideArgs != null)
                // Posting event from MainMenu when more menus are added to stack.
                PostEventS(UIRequestedEvent, overrideArgs);
            else
                // Posting First menu on stack and exposing pc to interact with new menus.
                PostEventS(UIRequestedEvent, new UIRequestedEventArgs() { MenuName = menuName, PlayerController = pc, IsFirstMenu=isFirstMenu });
        }

        public static void ChangeAnimation(Entity entity, string animation, bool loop=false, float timeScale = 1.0f, bool doNothingIfSameAnimation=false)
        {
            // Posted to the entity only, not through the global event system.
            entity.PostSelfEvent(AnimationChangingEvent, new AnimationChangingEventArgs() { AnimationName = animation, Loop = loop, TimeScale = timeScale, DoNothingIfSameAnimation = doNothingIfSameAnimation });
        }

        public static void ShakeCamera(ShakeType shakeType)
        {
            PostEventS(ShakeCameraEvent, new CameraShakeEventArgs() { Type = shakeType });
        }

        /// <summary>
        /// Shows the tutorial. Increases shown count on the flag.
        /// </summary>
        /// <returns><c>true</c>, if tutorial should be shown, <c>false</c> otherwise.</returns>
        /// <param name="key">Key flag name.</param>
        static bool ShouldShowTutorial(string key, int showCount)
        {
            // The world flag holds the show count as a string. An empty or unparsable value counts
            // as 0 shows.
            var flag = YagaGame.CurrentGame.WorldFlags.GetFlagState(key);
            var flagInInt = 0;

            if(string.IsNullOrEmpty(flag) || int.TryParse(flag, out flagInInt) == false)
            {
                flagInInt = 0;
            }

            // With showCount 3 the hint shows on counts 0, 1 and 2 and then stops; a showCount of
            // 0 or less never shows it.
            if(flagInInt >= showCount)
            {
                return false;
            }

            flagInInt += 1;

            // The count is written back before anything is displayed, so a call that passes this
            // check counts as shown even if the caller posts nothing.
            YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag(key, flagInInt.ToString());
            return true;
        }

        /// <summary>
        /// Posts a bad luck trigger event to the given entity
        /// </summary>
        /// <param name="entity"> The entity that will trigger the event</param>
        /// <param name="type">see <see cref="yaga.code.game.behaviours.PlayerBadLuckController.BadLuckTriggerType"/></param>
        public static void TryTriggerBadLuck(Entity entity, PlayerBadLuckController.BadLuckTriggerType type)
        {
            entity.PostSelfEvent(BadLuckTriggerEvent, new BadLuckTriggerEventArgs() { triggerType = type});
        }

        /// <summary>
        /// Cast events to show bad luck hint on the tip indicator
        /// Checks for tutorial play count if checkFlag is true
        /// </summary>
        /// <param name="key">loc key and world flag to check for</param>
        /// <param name="checkFlag">checks for showCount</param>
        /// <param name="showCount">number of times to show before clamp off</param>
        public static void ShowBadLuckHint(string key, bool checkFlag = true, int showCount = 3)
        {
            // With checkFlag false the hint always shows and the flag is neither read nor changed.
            if (checkFlag)
            {
                if (!ShouldShowTutorial(key, showCount)) return;
            }

            // Reads Globals.Instance with no null check, unlike PostEventS.
            Globals.Instance.Events.PostPersistentEvent(TipIndicatorRequestedEvent, new TipIndicatorEventArgs()
            {
                hintType = UITipDisplayManager.HintType.BadLuckHint,
                hintText = LocalizedStrings.GetString(key)
            });
        }

        /// <summary>
        /// Cast events to Show Magic tutorial if we should
        /// </summary>
        /// <param name="pc">Player controller</param>
        public static void ShowMagicPrompt(PlayerController pc)
        {
            // The tutorial key is used both as the world flag name and as the localisation key for
            // the hint text.
            if (!ShouldShowTutorial("tutorial.action.magic", 3)) return;

            ShowPromptHint(pc, "RB", PromptUsage.World, "tutorial.action.press", "tutorial.action.magic");
        }

        /// <summary>
        /// Cast events to Show tool tutorial if we should
        /// </summary>
        /// <param name="pc">Player controller</param>
        public static void ShowToolPrompt(PlayerController pc)
        {
            if (!ShouldShowTutorial("tutorial.action.tool", 3)) return;

            ShowPromptHint(pc, "BButton", PromptUsage.World, "tutorial.action.press", "tutorial.action.tool");
        }

        /// <summary>
        /// Cast events to show input prompt on the tip indicator
        /// </summary>
        /// <param name="pc">player controller to listen for controller input</param>
        /// <param name="uiAction">name of input action</param>
        /// <param name="Usage">Prompt type</param>
        /// <param name="hintPrefixKey">loc key for prefix text</param>
        /// <param name="hintTextKey">loc key for hint text</param>
        public static void ShowPromptHint(PlayerController pc, string uiAction, PromptUsage Usage, string hintPrefixKey, string hintTextKey)
        {

            Globals.Instance.Events.PostPersistentEvent(TipIndicatorRequestedEvent, new TipIndicatorEventArgs()
            {
                playerController = pc,
                buttonId = uiAction,
                Usage = Usage,
                hintPrefix = LocalizedStrings.GetString(hintPrefixKey),
                hintText = LocalizedStrings.GetString(hintTextKey)
            });
        }

        public static void UpdatePathfindingGrid(Bounds bounds)
        {
            // Reads Globals.Instance with no null check, unlike PostEventS.
            Globals.Instance.Events.PostPersistentEvent(UpdateNavGraphEvent, new ObstacleColliderBoundsEventArgs()
            {
                ColliderBounds = bounds
            });
        }

    }
}
