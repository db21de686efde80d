using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.UI.menus;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    /// <summary>
    /// Base for commands that hold the continue button while they run and continue the conversation
    /// when they end.
    /// </summary>
    public class SequencerCommandYagaBase : SequencerCommand
    {
        /// <summary>
        /// Set by EndCommand; Update then calls Stop on the next frame.
        /// </summary>
        private bool IsCommandFinished; // command end and command Manager working
        private bool continueHideWhenDisabled;
        private bool disableContinueButton = true;
        private bool autoContinueOnEnd = true;
        
        protected void SetContinueBehaviour(bool disableContinueButton, bool autoContinueOnEnd, bool hideWhenDisabled=false)
        {
            this.continueHideWhenDisabled = hideWhenDisabled;
            this.disableContinueButton = disableContinueButton;
            this.autoContinueOnEnd = autoContinueOnEnd;
        }

        virtual protected void OnStart()
        {
        }
        
        virtual protected void OnEnded()
        {
        }
        
        /// <summary>
        /// Records the continue choice and ends the command.
        /// </summary>
        protected void EndCommand(bool forceContinueOnEnd)
        {
            autoContinueOnEnd = forceContinueOnEnd;
            EndCommand();
        }
        
        protected void EndCommand()
        {
            // useful to end a sequence if something goes wrong during OnStart()
            IsCommandFinished = true;
            
            // Re-enables the continue button only if this command disabled it.
            if (disableContinueButton)
            {
                YagaDialogueUIDSU.ContinueOrSkipEnable(true, true);
            }
            
            if (autoContinueOnEnd)
            {
                if (DialogueDebug.logInfo) YagaDebug.Log("Yaga Dialogue: Sequencer: Continue() after CombatMove()");
                // Advances the conversation as if the player pressed continue.
                DialogueManager.instance.BroadcastMessage("OnConversationContinueAll", SendMessageOptions.DontRequireReceiver);
            }
        }

        virtual protected void OnUpdate()
        {
        }

        public void Start()
        {
            IsCommandFinished = false;
            // Defaults are set before OnStart so subclasses can override them there.
            SetContinueBehaviour(true, true);
            OnStart();
            // Applied after OnStart, and skipped if a subclass already ended the command inside
            // OnStart.
            if (disableContinueButton && !IsCommandFinished)
            {
                YagaDialogueUIDSU.ContinueOrSkipEnable(false, !continueHideWhenDisabled);
            }
        }

        public void Update()
        {
            if (IsPlaying == false)
            {
                return;
            }

            if (IsCommandFinished)
            {
                // this will trigger "Stop()" in the dialogue manager
                Stop();
                // OnEnded can run more than once, here and again in OnDestroy, so overrides must
                // tolerate repeated calls.
                OnEnded();
                return;
            }
            
            OnUpdate();
        }

        // can happen if the player skips the sequence
        public void OnDestroy()
        {
            OnEnded();
        }
    }
}
