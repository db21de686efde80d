/*
 * Runs a held block. The start animation hands over to a looping block animation, and EndAnim
 * plays once the block button is released, held past MaxBlockDuration, or a different button is
 * pressed. The "Parry" animation event adds or removes the "shield" tag on the source. Move end
 * plays the shield-lower sound and removes the tag.
 */
using UnityEngine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    internal class CM_IvanBlock : CombatMoveScript
    {
        public string StartAnim;
        public string LoopAnim;
        public string EndAnim;
        
        private float timelapse; 
        private InputData inputData;
        /// <summary>
        /// Id of the button that began the move; a later press with another id ends the block.
        /// </summary>
        private uint buttonId;
        public float MaxBlockDuration = 2;
        [FMODUnity.EventRef] public string ShieldLowerSfx = string.Empty;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
            inputData = sourceEntity.GetComponent<InputData>();
            buttonId = inputData.LastButtonPressedId;
            timelapse = 0f;
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            if (animationName == this.StartAnim && eventName == "Complete")
            {
                StartLoop();
            }

            if (eventName == "Parry")
            {
                // intParam 1 raises the shield; any other value lowers it.
                EnableShield(intParam == 1);
            }
        }

        private void StartLoop()
        {
            ChangeEntityAnimation(LoopAnim, true);
            // Because of this reset, MaxBlockDuration counts from the start of the loop, so time
            // held during the start animation is discarded.
            timelapse = 0f;
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            
            var buttonHeld = inputData.BlockIsPressed;
            if (buttonHeld)
            {
                // Example: MaxBlockDuration 2 with 0.016 frames ends the block on the frame
                // timelapse first passes 2, about 125 frames into the loop.
                timelapse += YagaTime.GetElapsedGameTime(sourceEntity);
            }
            
            // This stays true every frame after release, which is why EndLoop returns early when
            // the end animation is already playing.
            if (!buttonHeld || (buttonHeld && timelapse > MaxBlockDuration) || (buttonHeld && buttonId != inputData.LastButtonPressedId))
            {
                EndLoop();
            }
        }

        private void EndLoop()
        {
            if (state.CurrentAnimationName == EndAnim)
            {
                return;
            }
            
            ChangeEntityAnimation(EndAnim, false);
        }

        private void EnableShield(bool enabled)
        {
            var tag = "shield";
            if (enabled)
            {
                sourceEntity.AddTag(tag);
            }
            else
            {
                sourceEntity.RemoveTag(tag);
            }
        }

        public override void OnCombatMoveEnd()
        {
            YagaAudioHelper.TryPlaySoundWithID(ShieldLowerSfx, sourceEntity.gameObject, true);
            base.OnCombatMoveEnd();
            // Removing the tag after the base end keeps the shield from outliving the move even if
            // Parry with 0 never arrived.
            EnableShield(false);
        }
    }
}
