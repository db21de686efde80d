/*
 * Plays the FMOD event assigned in the inspector for each UI sound id that arrives on the global
 * event queue. Each update drains UISoundEvent events under the "ui_sound_system" key and sends
 * them through PlayUISound.
 */
using FMODUnity;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.enums;
using yaga.code.game.utils;

namespace yaga.code.game.entitysystems
{
   public class UISoundsSystem : YagaSystem
    {
        /// <summary>
        /// Each field holds an FMOD event reference, chosen through the EventRef picker in the
        /// inspector.
        /// </summary>
        [Header("Menu Sound Clips")]
        [EventRef] public string MenuMove;
        [EventRef] public string MenuConfirm;
        [EventRef] public string MenuCancel;
        [EventRef] public string MenuUnavailable;
        
        [EventRef, Header("Radial Wheel Sound Clips")]
        public string RadialWheelOpen;
        [EventRef] public string RadialWheelClose;

        [EventRef, Header("Speech Bubble")] 
        public string SpeechBubbleOpen;
        [EventRef] public string SpeechBubbleClose;

        [EventRef, Header("Luck & Magic")]
        public string LuckUseable;
        [EventRef] public string LuckNotAvailable;
        
        [EventRef, Header("Standard Interactions")]
        public string InteractionPromptActivated;
        

        protected override void OnUpdate()
        {
            var eventQueue = Globals.Instance.Events;
            eventQueue.ProcessPersistentEvents(GlobalGameEvents.Identifier.UISoundEvent,"ui_sound_system",PlayUISound);
        }

        /// <summary>
        /// The switch maps each UISfx id to the field set in the inspector. An id with no case
        /// leaves eventString as string.Empty, and the play call below still runs.
        /// </summary>
        private void PlayUISound(YagaEventArgs eventArgs)
        {
            var args = eventArgs as UISoundEventArgs;
            var eventString = string.Empty;
            switch (args.UiSoundID)
            {
                case UISfx.MenuConfirm:
                    eventString = MenuConfirm;
                    break;
                case UISfx.MenuMove:
                    eventString = MenuMove;
                    break;
                case UISfx.MenuCancel:
                    eventString = MenuCancel;
                    break;
                case UISfx.MenuUnavailable:
                    eventString = MenuUnavailable;
                    break;
                
                case UISfx.RadialWheelOpen:
                    eventString = RadialWheelOpen;
                    break;
                case UISfx.RadialWheelClose:
                    eventString = RadialWheelClose;
                    break;
                
                case UISfx.InteractionPromptActivated:
                    eventString = InteractionPromptActivated;
                    break;
                
                case UISfx.SpeechBubbleOpen:
                    eventString = SpeechBubbleOpen;
                    break;
                case UISfx.SpeechBubbleClose:
                    eventString = SpeechBubbleClose;
                    break;
                
                case UISfx.LuckUseable:
                    eventString = LuckUseable;
                    break;
                case UISfx.LuckNotAvailable:
                    eventString = LuckNotAvailable;
                    break;
            }
            YagaAudioHelper.TryPlaySoundWithID(eventString, null, true, true);
        }
    }
}
