/*
 * Handles throwing a held object. At the start the throw indicator is shown, the held object's
 * sprite is put on the skeleton and the world object is hidden. After the anticipation animation
 * the ranged loop plays. OnUpdate then starts the throw animation exactly once: when the inventory
 * input is released, when another button becomes the last pressed, or when ThrowTime seconds pass.
 * Ending the move hides the indicator again.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    class CM_IvanThrowObject : CombatMoveScript
    {
        /// <summary>
        /// Longest hold in seconds; once it passes, the throw starts on its own.
        /// </summary>
        public float ThrowTime = 2f;
        public string ThrowAnimation;

        private uint buttonId;
        private InputData inputData;
        private HeldObjectData heldObjectData;
        private float timer;
        /// <summary>
        /// Latches after the first trigger so that later frames don't restart the throw animation.
        /// </summary>
        private bool throwStarted;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
            timer = 0;
            throwStarted = false;

            inputData = sourceEntity.GetComponent<InputData>();
            heldObjectData = sourceEntity.GetComponent<HeldObjectData>();

            buttonId = inputData.LastButtonPressedId;

            EnableThrowIndicator(true);
            EnableIvansHammer(false);

            AddObjectToIvansSkeleton(heldObjectData.Object);
            // The world object is hidden even if its sprite could not be attached.
            heldObjectData.Object.gameObject.SetActive(false);
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
            if (animationName == "attack_anticipation" && eventName == "Complete")
            {
                ChangeEntityAnimation("ranged_loop", true);
            }
        }

        public override void OnUpdate()
        {
            bool inventoryIsPressed = inputData.InventoryIsPressed;
            // The timer counts game time from the move's start; with the default ThrowTime of 2, a
            // throw still held starts on the first frame past 2 s.
            timer += YagaTime.GetElapsedGameTime(sourceEntity);
            if (!throwStarted && (!inventoryIsPressed || (inventoryIsPressed && inputData.LastButtonPressedId != buttonId) || timer > ThrowTime))
            {
                // Runs once when triggered, starting the throw animation.
                throwStarted = true;
                EndRangedLoop();
            }
        }

        public override void OnCombatMoveEnd()
        {
            base.OnCombatMoveEnd();
            EnableThrowIndicator(false);
            EnableIvansHammer(true);
        }

        private void EndRangedLoop()
        {
            ChangeEntityAnimation(ThrowAnimation, false);
        }

        private void EnableThrowIndicator(bool enable)
        {
            // Expects a direct child named throw_indicator under the source entity.
            var dash_transform = sourceEntity.transform.Find("throw_indicator");
            dash_transform.gameObject.SetActive(enable);
        }


        private void EnableIvansHammer(bool enable)
        {
            


        }


        private void AddObjectToIvansSkeleton(yaga.code.engine.Entity worldObject)
        {
            var movements = sourceEntity.GetComponent<AnimationPlayback>();
            var skeleton = movements.CurrentSkeleton;

            var pickableData = worldObject.GetComponent<PickableObjectData>();
            if (pickableData == null)
            {
                YagaDebug.LogError("Entity with tag pickable_object does not PickableObjectData component attached");
                return;
            } 
            var worldItemSprite = pickableData.Sprite.name;

            // Puts the attachment named after the item's sprite into the ivan_hammer slot, so the
            // skeleton needs an attachment with exactly that name.
            skeleton.skeleton.SetAttachment("ivan_hammer", worldItemSprite);
        }
        
        
    }
}
