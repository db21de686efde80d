/*
 * Shows the player's willpower, stamina, XP and bad-luck indicators on the UI camera while the
 * Ivan UI is flagged visible and UI is not hidden in settings. Show and hide events from the bus
 * toggle that flag. A show also takes the player controller from the event args, binds each
 * indicator to that player's CharacterStats, and posts events to refresh bad luck and
 * fogged-particle level.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.ui;
using yaga.code.game.utils;

namespace yaga.code.engine.ui.menus
{
    internal class IvanUIManager : MonoBehaviour
    {
        public Canvas Canvas;
        public UIWillpowerController WillpowerController;
        public UIStaminaController StaminaController;
        public UIXPIndicator UIXPIndicator;
        public UIBadLuckIndicator UIBadLuckIndicator;

        private const string UniqueName = "ivan_ui_manager";
        
        private PlayerController playerController;
        private bool isIvanUIVisible;
        
        YagaBusSystem.FrameEventCallback OnHideUI_cb;
        YagaBusSystem.FrameEventCallback OnShowUI_cb;


        void Start()
        {
            Canvas.renderMode = RenderMode.ScreenSpaceCamera;
            Canvas.worldCamera = Globals.Instance.UICamera;
            Canvas.sortingLayerName = "UI";

            OnHideUI_cb = new YagaBusSystem.FrameEventCallback(OnHideUI);
            OnShowUI_cb = new YagaBusSystem.FrameEventCallback(OnShowUI);
        }

        void Update()
        {
            bool isUiEnabled = isIvanUIVisible && !YagaGame.MetaData.Settings.IsUIHidden;
            // Active state is set before events are handled, so a show or hide takes effect on the
            // next frame. Shows are taken before hides, so a conversation that starts in the frame
            // another ends keeps the HUD hidden.
            Canvas.gameObject.SetActive(isUiEnabled);
            Globals.Instance.Events.ProcessPersistentEvents(EngineEvents.ShowIvanUI, UniqueName, OnShowUI_cb);
            Globals.Instance.Events.ProcessPersistentEvents(EngineEvents.HideIvanUI, UniqueName, OnHideUI_cb);
        }

        private void OnShowUI(YagaEventArgs eventArgs)
        {
            // Repeated shows are ignored, so indicators are bound once per show-hide cycle.
            if(isIvanUIVisible)
                return;

            isIvanUIVisible = true;
            
            // A show event must carry UIRequestedEventArgs holding the player controller whose
            // stats the indicators read.
            UIRequestedEventArgs args = eventArgs as UIRequestedEventArgs;
            playerController = args.PlayerController;
            
            // These persistent events are posted on each show, so their listeners refresh the
            // bad-luck and fogged-particle values.
            Globals.Instance.Events.PostPersistentEvent(YagaEvents.BadLuckChanged);
            Globals.Instance.Events.PostPersistentEvent(EngineEvents.UI_UpdateLevelOfFoggedParticles);
            UpdateUI();
        }

        private void OnHideUI(YagaEventArgs eventArgs)
        {
            // Hiding only clears the flag. The player controller and stats bindings are kept until
            // the next show replaces them.
            isIvanUIVisible = false;
        }

        private void UpdateUI()
        {
            CharacterStats characterStats = playerController.GetComponent<CharacterStats>();
            WillpowerController.SetStats(characterStats);
            UIBadLuckIndicator.SetStats(characterStats);
            UIXPIndicator.SetStats(characterStats);
            StaminaController.SetStats(characterStats);
        }
    }
}
