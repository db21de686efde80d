/*
 * Lets a scythe move hand off to the whirlwind move. The button pressed at the start is
 * remembered. When the animation reaches the configured event while the secondary input is still
 * held with that same button, a move-change event is posted to the entity.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using static yaga.code.game.Strings;
using yaga.code.game.utils;

public class CM_IvanScytheTracked : CombatMoveScript
{
    [YagaProperty(typeof(AnimationEvents))]
    public string TrackedAnimationEvent;

    private uint buttonId;
    private InputData inputData;
    private float elapsedTime;

    

    public override void OnCombatMoveStart()
    {
        base.OnCombatMoveStart();
        inputData = sourceEntity.GetComponent<InputData>();
        // Remembered so that a later press of another button, which changes LastButtonPressedId,
        // stops the hand-off.
        buttonId = inputData.LastButtonPressedId;
    }

    public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
    {
        base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
        if (eventName != TrackedAnimationEvent)
        {
            return;
        }
        if (inputData.SecondaryIsPressed)
        {
            if (inputData.LastButtonPressedId == buttonId)
            {
                // ForceCancelCurrentMove ends this move at once in favour of the whirlwind, and
                // the current weapon is passed along.
                sourceEntity.PostSelfEvent(YagaEvents.IvanCombatMoveChanging, new IvanCombatMoveChangingEventArgs
                {
                    CombatMoveAction = "SecondaryAttack",
                    CombatMoveName = "IvanSecondaryScytheWhirlwind",
                    ForceCancelCurrentMove = true,
                    CurrentMoveWeapon = instanceData.weapon
                });
            }
        }
        
    }
        
    

}
