/*
 * Runs a grab-and-throw move in phases driven by animation events. When the start animation
 * signals targeting, it looks for a throwable target that can enter focused pushback, switches to
 * a looping idle animation and spawns a direction indicator at that target. Each update steers the
 * throw direction from the mouse or the stick, clamped to a cone around the initial direction. The
 * loop ends on button release, on a different button press, when the target is lost or out of
 * range, or when the targeting window runs out. At the end animation's peak, a locked target is
 * pushed along the last valid direction and gets the damager's on-hit buffs.
 */
using Strings = yaga.code.game.Strings;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.moves;
using yaga.code.game.components;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.scriptableobjects.enemies;
using yaga.code.game.user_data;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.combat.moves
{
    public class CM_BearClaw : CombatMoveScript
    {
        public LayerMask TargetSelectionMask;
        /// <summary>
        /// Seconds of targeting, summed with Time.deltaTime, after which the loop ends on its own.
        /// </summary>
        public float TargetingWindowDuration = 3.0f;
        public GameObject PushbackIndicator;

        /// <summary>
        /// Base throw distance; the ore enhancement's pushback bonus is added at the peak, so 4
        /// with a bonus of 1 pushes 5 units.
        /// </summary>
        public float LockedTargetPushDistance = 4.0f;
        /// <summary>
        /// Added to the player's Weight stat at the peak; a weight of 10 gives a pusher weight of
        /// 15.
        /// </summary>
        public float LockedTargetPushExtraWeight = 5.0f;
        /// <summary>
        /// Half-width in degrees of the aiming cone around initialDirection; 45 allows a 90-degree
        /// arc.
        /// </summary>
        public float MaxAngleOffset = 45.0f;


        private InputData inputData;
        /// <summary>
        /// The button that began the move; if another button becomes the last pressed while
        /// holding, OnUpdate ends the loop.
        /// </summary>
        private uint buttonId;
        private PlayerController playerController;
        /// <summary>
        /// True only from a successful lock until the loop ends; it gates the timer, the range
        /// check and steering.
        /// </summary>
        private bool isInTargetingMode;

        private Entity targetEntity;

        private CombatMove CM;
        private Damager DMG;
        private CharacterStats Stats;
        private GameObject PushbackIndicatorInstance;

        private Transform[] allTargets;
        private float timelapse;

        /// <summary>
        /// Push direction sent at the peak, written by RotateDirectionIndicator with its vertical
        /// part scaled by 0.7.
        /// </summary>
        private Vector2 lastValidDirection;
        /// <summary>
        /// Center of the aiming cone, fixed when a target is locked.
        /// </summary>
        private Vector2 initialDirection;
        private float initialAngle;

        private EnhancementDefinition oreEnhancement;
        
        /// <summary>
        /// Set once the secondary button is released; after that the targeting event no longer
        /// locks a target.
        /// </summary>
        private bool invalidateFocusedPushback;
        
        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
            inputData = sourceEntity.GetComponent<InputData>();
            // Captured at start so OnUpdate can compare later presses against the button that
            // began the move.
            buttonId = inputData.LastButtonPressedId;
            playerController = sourceEntity.GetComponent<PlayerController>();
            CM = GetComponent<CombatMove>();
            DMG = GetComponent<Damager>();
            Stats = sourceEntity.GetComponent<CharacterStats>();
            
            // Resolved up front so the pushback bonus of the equipped tool's ore is ready when the
            // peak event fires.
            Weapon tool = YagaGame.CurrentGame.Player.Inventory.EquippedTool;
            oreEnhancement =
                Globals.Content.Enhancements.GetById(tool.Data.GetOreEnhancementId());
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam,
            int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
            
            if (animationName == Strings.Animations.IvanBearclawStart && eventName == Strings.AnimationEvents.IsTargetting)
            {
                // Releasing early leaves targetEntity unset here, so the peak posts StunnedEnd
                // instead of a pushback.
                if (invalidateFocusedPushback)
                {
                    return;
                }
                
                Transform newTarget = Globals.Instance.TargetSelection.GetThrowableTarget(sourceEntity, CM.Settings.SearchTargetRange,true);

                if (newTarget)
                {
                    var targetState = newTarget.GetComponent<CharacterState>();
                    // Targets without a CharacterState, or that can't enter FocusedPushback, are
                    // skipped and nothing is locked.
                    if (targetState == null || !targetState.HasAvailableState(LifecycleState.FocusedPushback))
                    {
                        return;
                    }
                    
                    StartLoop();
                    isInTargetingMode = true;
                    if (newTarget != state.CurrentTarget)
                    {
                        state.SetNewTarget(newTarget);
                    }

                    // The offset to the target is fed in as input so ComputeFacing turns the
                    // player toward it.
                    movementData.InputDirection = (Vector2) (newTarget.position - sourceEntity.transform.position);
                    movementData.ComputeFacing(sourceEntity);

                    targetEntity = newTarget.GetComponent<Entity>();
                    PushbackIndicatorInstance = PushbackIndicator.Spawn(newTarget, Vector3.zero);

                    RotateDirectionIndicator();

                    // Keyboard players aim with the mouse, so the cone is centered on the
                    // player-to-target line and the controller enters targeting mode; other
                    // controllers center it on the input direction set above, or on the facing
                    // when that input is zero.
                    if (YagaInput.GetCurrentYagaController(playerController) == scriptableobjects.datatypes.SupportedController.Keyboard)
                    {
                        initialDirection = (targetEntity.transform.position - sourceEntity.transform.position).normalized;
                        
                        playerController.GoToTargetingMode();
                    }
                    else
                    {
                        initialDirection = movementData.InputDirection != Vector2.zero
                            ? movementData.InputDirection.normalized
                            : movementData.Facing.normalized;
                    }
                    
                    lastValidDirection = initialDirection;
                    // Runs again now that initialDirection is set, so lastValidDirection is
                    // computed against the new cone center.
                    RotateDirectionIndicator();
                }
            }

            // If the start animation plays to completion, the move goes straight to the end
            // animation.
            if (animationName == Strings.Animations.IvanBearclawStart && eventName == Strings.AnimationEvents.Complete)
            {
                ChangeEntityAnimation(Strings.Animations.IvanBearclawEnd, false);
            }

            if (animationName == Strings.Animations.IvanBearclawEnd && eventName == Strings.AnimationEvents.AnimationPeak)
            {
                if (targetEntity)
                {
                    // Pusher position is the target's own position, and the direction is given
                    // explicitly as lastValidDirection.
                    targetEntity.PostSelfEvent(ModelConversation.SelfEvents.Values.PushbackEvent,
                        new PushbackEventArgs
                        {
                            Distance = LockedTargetPushDistance + oreEnhancement.DamageMods.PushbackDistanceBonus,
                            PusherPosition = targetEntity.transform.position,
                            PusherWeight = Stats[Stat.Weight] + LockedTargetPushExtraWeight,
                            PushbackCurve = Globals.Instance.GameFeelTweakables.FocusedPushbackCurve,
                            PushDirection = lastValidDirection,
                            PushbackType = PushbackType.Focused
                        });

                    // Counted for achievements each time a locked target is pushed.
                    YagaGame.CurrentGame.Achievements.ThrowEnemy();

                    var holder = targetEntity.GetComponent<BuffHolder>();
                    if (holder)
                    {
                        // On-hit buffs from the damager data are applied only when the target has
                        // a BuffHolder.
                        foreach (var buff in DMG.DamagerData.OnHitBuffs)
                        {
                            holder.AddBuff(buff);
                        }
                    }
                    
                }
                else
                {
                    entity.PostSelfEvent(ModelConversation.SelfEvents.Values.StunnedEnd);
                }
            }
        }

        private void StartLoop()
        {
            ChangeEntityAnimation(Strings.Animations.IvanBearclawIdle, true);
        }

        public override void OnUpdate()
        {
            // Read every frame; a single release is enough to set invalidateFocusedPushback.
            bool isHoldingButton = inputData.SecondaryIsPressed;
            if (isHoldingButton == false)
            {
                // in case you release the button during the focused pushback cast-time
                invalidateFocusedPushback = true;
            }
            
            if (isInTargetingMode)
            {
                timelapse += Time.deltaTime;
                if (timelapse >= TargetingWindowDuration)
                {
                    isInTargetingMode = false;
                    EndBearclawLoop();
                }
            }

            // Four exits: released while targeting; still holding but another button became the
            // last pressed; targeting with the target destroyed; targeting with the target beyond
            // SearchTargetRange. The second one does not need targeting mode, so it can end the
            // move before any lock.
            if (isHoldingButton == false && isInTargetingMode ||
                isHoldingButton && inputData.LastButtonPressedId != buttonId ||
                isHoldingButton && isInTargetingMode && targetEntity == null ||
                isInTargetingMode && TargetOutOfRange())
            {
                isInTargetingMode = false;
                EndBearclawLoop();
            }

            // Steering runs only with stick input or on keyboard, so a centered stick keeps the
            // last direction; the target is told to face front on each such frame.
            if (isInTargetingMode && targetEntity != null)
            {
                if (movementData.InputDirection != Vector2.zero ||
                    YagaInput.GetCurrentYagaController(playerController) == scriptableobjects.datatypes.SupportedController.Keyboard)
                {
                    targetEntity.PostSelfEvent(ModelConversation.SelfEvents.Values.FrontFacing);
                    RotateDirectionIndicator();
                }
            }
        }

        public override void OnDamagerPreConfig(GameObject damager)
        {
            base.OnDamagerPreConfig(damager);
        }

        public override void OnDamagerPostConfig(DamagerAttackScript damager)
        {
            base.OnDamagerPostConfig(damager);
        }

        public override void OnCanceled()
        {
            // The indicator and the controller's targeting mode are cleared only if an indicator
            // exists, which means a target was locked.
            base.OnCanceled();
            isInTargetingMode = false;
            if (PushbackIndicatorInstance != null)
            {
                PushbackIndicatorInstance.Recycle();
                PushbackIndicatorInstance = null;
                playerController.RemoveTargetingMode();
            }
        }

        private void EndBearclawLoop()
        {
            isInTargetingMode = false;
            
            // Returns once the end animation is playing, so exit conditions met in later frames
            // don't restart it.
            if (state.CurrentAnimationName == Strings.Animations.IvanBearclawEnd)
            {
                return;
            }
            
            if (PushbackIndicatorInstance != null)
            {
                PushbackIndicatorInstance.Recycle();
                PushbackIndicatorInstance = null;
                playerController.RemoveTargetingMode();
            }
            sourceEntity.PostSelfEvent(ModelConversation.SelfEvents.Values.MovementChanged);

            ChangeEntityAnimation(Strings.Animations.IvanBearclawEnd, false);
        }

        private void RotateDirectionIndicator()
        {
            float angle;
            Vector2 newTargetDirection;
            
            if (YagaInput.GetCurrentYagaController(playerController) != scriptableobjects.datatypes.SupportedController.Keyboard)
            {
                // Vector2.Angle is unsigned, from 0 to 180, so aiming to either side is tested
                // against the same limit.
                angle = Vector2.Angle(movementData.InputDirection, initialDirection);
                newTargetDirection = movementData.InputDirection;
            }
            else
            {
                Vector3 mousePos = Globals.Instance.InGameCamera.ScreenToWorldPoint(Input.mousePosition);
                Vector2 dirFromMouse = mousePos - sourceEntity.transform.position;
                
                angle = Vector2.Angle(dirFromMouse, initialDirection);
                newTargetDirection = dirFromMouse;
            }
            
            // Outside the cone the aim snaps to the nearer edge: with initialDirection (1,0) and
            // 45, aiming at (0,1) is 90 off; the +45 edge (0.707,0.707) is 45 away and the -45
            // edge 135, so the +45 edge is chosen.
            if (Mathf.Abs(angle) > MaxAngleOffset)
            {
                Vector2 left = Quaternion.Euler(0, 0, MaxAngleOffset) * initialDirection;
                Vector2 right = Quaternion.Euler(0, 0, -MaxAngleOffset) * initialDirection;

                float angleToLeft = Vector2.Angle(newTargetDirection, left);
                float angleToRight = Vector2.Angle(newTargetDirection, right);
                
                newTargetDirection = angleToLeft < angleToRight ? left : right;
            }
            
            float angleInDegrees = Mathf.Atan2(newTargetDirection.y, newTargetDirection.x) * Mathf.Rad2Deg;
            
            // The indicator's z rotation follows the aim heading from Atan2, with a fixed
            // 60-degree tilt about x.
            PushbackIndicatorInstance.transform.rotation = Quaternion.Euler(60, 0, angleInDegrees);

            // Scaling y by 0.7 flattens vertical throws: (0.707,0.707) becomes (0.707,0.495), and
            // the result is not renormalized.
            lastValidDirection = new Vector2(newTargetDirection.x, newTargetDirection.y * 0.7f);
            // Draws the push vector from the target in the editor's Scene view.
            Debug.DrawLine(targetEntity.transform.position, (Vector2)targetEntity.transform.position + lastValidDirection, Color.cyan);
        }

        private bool TargetOutOfRange()
        {
            // Returns false without a target, so a lost target is handled by the null check in
            // OnUpdate; the range is the same SearchTargetRange used for the search.
            return targetEntity != null && Vector2.Distance(sourceEntity.transform.position,
                targetEntity.transform.position) > settings.SearchTargetRange;
        }
    }
}
