/*
 * Dialogue input that also moves the response selection one step left or right from the MenuLeft
 * and MenuRight buttons, and ignores mouse wheel rotation.
 */
using UnityEngine;
using yaga.code.game.behaviours.dialogue;

public class SudiceDialogInput : DialogueInput
{
    private void HandleSelection()
    {
        // Without a player controller there is no input to read.
        if (playerController == null)
        {
            return;
        }

        if (UIControllerDisconnect.disconnectInProgress)
        {
            return;
        }

        if (playerController.PlayerInput.GetButtonDown("MenuLeft"))
        {
            ChangeSelection(-1);
        }

        if (playerController.PlayerInput.GetButtonDown("MenuRight"))
        {
            ChangeSelection(1);
        }
    }

    public override void OnUpdate()
    {
        HandleSelection();
        // The selection changes before the base update handles the rest of the input in the same
        // frame.
        base.OnUpdate();
    }
    
    protected override void HandleWheelRotation()
    {
        return;
    }
}
