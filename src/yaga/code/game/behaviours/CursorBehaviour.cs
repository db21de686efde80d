/*
 * Keeps an on-screen cursor object in UI camera space and converts it to game world coordinates
 * when asked. TryUpdateCursorPosition moves the cursor to the mouse, but only once a
 * PlayerController has been set and is enabled. GetCursorPosition projects the cursor through the
 * UI camera to screen space, then through the in-game camera to world space. Each update hides the
 * renderer while the UI-hidden setting is on and processes persistent HideIvanUI events, which
 * deactivate the whole cursor object.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.components;
using yaga.code.engine.systems;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class CursorBehaviour : YagaBehaviour
    {
        PlayerController playerController;
        const string UniqueIdentifier = "cursor";
        private Renderer myRenderer;

        public override void GetReferences()
        {
            base.GetReferences();
            myRenderer = GetComponent<Renderer>();
        }
        public override void OnUpdate()
        {
            myRenderer.enabled = !YagaGame.MetaData.Settings.IsUIHidden;
            base.OnUpdate();
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.HideIvanUI, UniqueIdentifier, OnHideIvanUI);
        }

        public void SetPlayerController(PlayerController playerController)
        {
            this.playerController = playerController;
        }

        /// <summary>
        /// The result is a Vector2 because the conversion to the return type drops the world z.
        /// </summary>
        public Vector2 GetCursorPosition()
        {
            Camera uiCamera = Globals.Instance.UICamera;
            Camera mainCamera = Globals.Instance.InGameCamera;

            Vector3 cursorUiScreenPosition = uiCamera.WorldToScreenPoint(transform.position);
            Vector3 cursorWorldPosition = mainCamera.ScreenToWorldPoint(cursorUiScreenPosition);
            return cursorWorldPosition;
        }

        public void TryUpdateCursorPosition()
        {
            if(playerController == null || !playerController.enabled)
            {
                return;
            }
            UpdateCursorPosition();
        }

        private void UpdateCursorPosition()
        {
            Camera uiCamera = Globals.Instance.UICamera;
            Vector3 mousePosition = Input.mousePosition;
            Vector3 cursorPosition = uiCamera.ScreenToWorldPoint(mousePosition);
            // Z is set to 0 so the cursor stays on the UI plane whatever depth ScreenToWorldPoint
            // returns.
            cursorPosition.z = 0;
            transform.position = cursorPosition;
        }

        void OnHideIvanUI(YagaEventArgs eventArgs)
        {
            gameObject.SetActive(false);
        }
    }
}
