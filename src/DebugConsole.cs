/*
 * Opens a debug item-spawn console on the backslash key, hiding or showing its canvas and
 * disabling player 0's PlayerController while the console is open. HandleInput spawns the item
 * named by the input field at player 0's position.
 */
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.gameplay;
using yaga.code.game.utils;
using UnityEngine.UI;
using TMPro;

public class DebugConsole : MonoBehaviour
{
    private Canvas DebugCanvas;
    public InputField InputField;
    private const string UniqueName = "DebugConsole";

    void Start()
    {
        DebugCanvas = this.transform.GetComponent<Canvas>();
        DebugCanvas.enabled = false;
    }

    void Update()
    {
        // use backslash to show the canvas
        if (Input.GetKeyUp(KeyCode.Backslash))
        {
            ShowHideCanvas();
            // This must run after ShowHideCanvas, because it reads the canvas state that the
            // toggle has just set.
            EnablePlayerController();
        }
    }

    private void ShowHideCanvas()
    {
        DebugCanvas.enabled = !DebugCanvas.enabled;
    }

    private void EnablePlayerController()
    {
        // The controller is on exactly when the console is hidden, so typing does not also move
        // the player.
        Globals.Instance.CurentGameState.Players[0].GetComponent<PlayerController>().enabled = !DebugCanvas.enabled;
    }

    public void HandleInput(string InputText)
    {
        // Reads the field's text component and not the InputText parameter.
        Globals.Instance.GameActions.SpawnItem(InputField.textComponent.text, Globals.Instance.CurentGameState.Players[0].transform.position, "drop");
    }
}
