/*
 * Relays the two crafting confirmation prompts to the components selection manager: confirming
 * crafts and cancelling hides the confirmation. ResetMenu must run before any action fires,
 * because it stores the selection manager that both handlers dereference. Prompt events and UI
 * button clicks reach the same handlers.
 */
using UnityEngine;
using yaga.code.game.ui;

namespace yaga.code.game
{
    public class CraftingConfirmationManager : MonoBehaviour
    {
        [Header("Action Prompts")]
        public ControllerAwarePrompt ConfirmActionPrompt;
        public ControllerAwarePrompt CancelActionPrompt;

        ComponentsSelectionManager componentsSelectionManager;

        #region UNITY_METHODS
        void Start() {
            // Subscribed once in Start, so the handlers outlive ResetMenu calls that swap the
            // selection manager.
            ConfirmActionPrompt.OnUserAction += OnCraft;
            CancelActionPrompt.OnUserAction += OnCancelCraft;
        }

        void Destroy() {
            ConfirmActionPrompt.OnUserAction -= OnCraft;
            CancelActionPrompt.OnUserAction -= OnCancelCraft;
        }
        #endregion

        public void ResetMenu(yaga.code.game.behaviours.PlayerController playerController, ComponentsSelectionManager componentsSelectionManager) {
            this.componentsSelectionManager = componentsSelectionManager;
            ConfirmActionPrompt.SetPlayerController(playerController, 0f);
            CancelActionPrompt.SetPlayerController(playerController, 0f);
        }

        public void OnCraftClick() {
            // The sender is unused, so button clicks pass null.
            OnCraft(null);
        }

        public void OnCancelCraftClick() {
            OnCancelCraft(null);
        }

        void OnCraft(ControllerAwarePrompt sender) {
            // Throws if ResetMenu has not yet supplied the selection manager.
            componentsSelectionManager.Craft();
        }

        void OnCancelCraft(ControllerAwarePrompt sender) {
            componentsSelectionManager.HideCraftingConfirmation();
        }
    }
}
