/*
 * Runs the in-game main menu. It switches between a root navigation panel and a help-and-options
 * panel, shows notification panels that hide both until their OK prompt fires, and posts add-menu
 * events to open submenus. Each time the menu is added it returns to the root panel, enters menu
 * mode, chooses whether the play button reads resume or start, and shifts the content according to
 * the main quest chapter. The isFirstMenu flag decides whether playing begins a session through
 * MenuStartGame or resumes gameplay. Version text is refreshed on start, on add, on each panel
 * switch and whenever the screen stack reports this menu shown.
 */
using Rewired;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine.inputcontrol;
using yaga.code.engine.slots.dialogs;
using yaga.code.game;
using yaga.code.game.ui;
using yaga.code.game.user_data.data;
using yaga.code.game.user_data.data.core;
using yaga.code.game.user_data.data.meta.parsing;
using yaga.code.game.utils;
using static RTLTMPro.RTLSupport;
using static YagaScreenManagement.ScreenManagementGlobals;

namespace yaga.code.engine.ui.menus {
  internal class MainMenuScreenManager : YagaShowHideScreenManager {

    public TextMeshProUGUI versionText;
    public Button PlayGameButton;
    public Button AchievementsButton;

    public UINavigationController rootNavigationController;
    public UINavigationController helpAndOptionsNavigationController;

    public GameObject corruptionNotification;
    public ControllerAwarePrompt corruptionNotificationOk;

    public GameObject iCloudUnavailableNotification;
    public ControllerAwarePrompt iCloudUnavailableNotificationOk;

    public GameObject gameCenterErrorNotification;
    public ControllerAwarePrompt gameCenterErrorNotificationOk;

    public RectTransform contentRoot;

    public TextMeshProUGUI userNameDisplay;

    public ControllerAwarePrompt BackPrompt;

    /// <summary>
    /// Persists across menu additions: OnMenuAdded only overwrites it when the event args are
    /// UIRequestedEventArgs, and PlayGame clears it after MenuStartGame, so later plays resume
    /// instead.
    /// </summary>
    private bool isFirstMenu;

    /// <summary>
    /// Both navigation panels are hidden so only the notification takes input; the handler added
    /// here is removed in the matching Close method, and showing twice without closing would
    /// subscribe it twice.
    /// </summary>
    private void ShowCorruptionNotification() {
      rootNavigationController.gameObject.SetActive(false);
      helpAndOptionsNavigationController.gameObject.SetActive(false);
      corruptionNotification.gameObject.SetActive(true);
      corruptionNotificationOk.OnUserAction += CorruptionNotificationOk_OnUserAction;
    }

    private void CorruptionNotificationOk_OnUserAction(ControllerAwarePrompt sender) {
      CloseCorruptionNotification();
    }

    /// <summary>
    /// Clears the game's corrupt flag and saves it before unsubscribing and restoring the root
    /// panel.
    /// </summary>
    public void CloseCorruptionNotification() {
      YagaGame.CurrentGame.ResetCorruptFlag();
      YagaGame.SaveCurrentGameData();
      corruptionNotificationOk.OnUserAction -= CorruptionNotificationOk_OnUserAction;
      corruptionNotification.gameObject.SetActive(false);
      OnBackToRoot();
    }

    private void ShowiCloudUnavailableNotification() {
      rootNavigationController.gameObject.SetActive(false);
      helpAndOptionsNavigationController.gameObject.SetActive(false);
      iCloudUnavailableNotification.gameObject.SetActive(true);
      iCloudUnavailableNotificationOk.OnUserAction += iCloudUnavailableNotificationOk_OnUserAction;
    }

    private void iCloudUnavailableNotificationOk_OnUserAction(ControllerAwarePrompt sender) {
      CloseiCloudUnavailableNotification();
    }

    /// <summary>
    /// Unlike the corruption close, this touches no saved data; it only unsubscribes, hides the
    /// panel and returns to the root panel.
    /// </summary>
    public void CloseiCloudUnavailableNotification() {
      iCloudUnavailableNotificationOk.OnUserAction -= iCloudUnavailableNotificationOk_OnUserAction;
      iCloudUnavailableNotification.gameObject.SetActive(false);
      OnBackToRoot();
    }

    private void ShowGameCenterErrorNotification() {
      rootNavigationController.gameObject.SetActive(false);
      helpAndOptionsNavigationController.gameObject.SetActive(false);
      gameCenterErrorNotification.gameObject.SetActive(true);
      gameCenterErrorNotificationOk.OnUserAction += GameCenterErrorNotificationOk_OnUserAction;
    }

    private void GameCenterErrorNotificationOk_OnUserAction(ControllerAwarePrompt sender) {
      CloseGameCenterErrorNotification();
    }

    public void CloseGameCenterErrorNotification() {
      gameCenterErrorNotificationOk.OnUserAction -= GameCenterErrorNotificationOk_OnUserAction;
      gameCenterErrorNotification.gameObject.SetActive(false);
      OnBackToRoot();
    }

    /// <summary>
    /// The demo label replaces the plain one, so with version 1.2 the text is "yaga v1.2" or, in
    /// demo mode, "yaga (demo) v1.2"; with no metadata loaded yet the plain label stays.
    /// </summary>
    private void UpdateVersion() {
      if (versionText != null) {
        versionText.text = "yaga v" + Application.version;

        if (YagaGame.MetaData != null && YagaGame.MetaData.Settings.IsDemoMode) {
          versionText.text = "yaga (demo) v" + Application.version;
        }
      }
    }

    private void UpdateUserDisplayName() {
    }

    protected override void OnStart() {
      base.OnStart();

      UpdateVersion();
      UpdateUserDisplayName();

      // This fires for every shown screen, so OnMainMenuShown filters by name before refreshing.
      ScreenStack.ScreenShown += OnMainMenuShown;
    }

    protected override void OnMenuAdded(YagaEventArgs eventArgs) {
      base.OnMenuAdded(eventArgs);

      UpdateVersion();
      UpdateUserDisplayName();

      // Panels go back to root before the root controller's navigation data is reset.
      OnBackToRoot();

      rootNavigationController.ResetNavigationData();

      // The first-menu branch below calls EnterMenuMode again with ThroneRoom after this
      // PauseScreen call.
      YagaGame.Director.EnterMenuMode(PostProcType.PauseScreen);

      // PlayGame disables this button, so it is re-enabled here, and its label defaults to resume
      // until the first-menu check below.
      PlayGameButton.interactable = true;
      var titleText = PlayGameButton.GetComponent<I2.Loc.Localize>();

      if (titleText != null) {
        titleText.Term = "MainMenu.ResumeGame";
      }

      // Other event arg types leave isFirstMenu at its previous value.
      var uieaa = eventArgs as UIRequestedEventArgs;
      if(uieaa != null) {
        isFirstMenu = uieaa.IsFirstMenu;
      }

      if (isFirstMenu) {
        // The start's load begins the main story of an unsaved game too, so with no active slot
        // there is nothing to resume.
        if (YagaGame.MetaData.GameSaves.ActiveSaveSlotIndex < 0 || !YagaGame.CurrentGame.Narrative.ResumeDataAvailable()) {
          if (titleText != null) {
            titleText.Term = "MainMenu.StartGame";
          }
        }

        // Only reached for the first menu; a corrupt or missing save then hides both panels behind
        // the corruption notification.
        YagaGame.Director.EnterMenuMode(PostProcType.ThroneRoom);

        if (YagaGame.CurrentGame.WasMissingOrCorrupt) {
          ShowCorruptionNotification();
        }
      }

      UpdatePrompts(BackPrompt.gameObject);

      // A null quest state or any chapter other than "endgame" puts the content 260 units right;
      // "endgame" moves it 260 units left.
      var mainQuest = YagaGame.CurrentGame.Narrative.GetQuestState("ivan_main_quest");
      if(mainQuest != null && mainQuest.CurrentChapterId == "endgame") {
        // move main menu content to the left
        contentRoot.anchoredPosition = new Vector2(-260f, 0f);
      } else {
        contentRoot.anchoredPosition = new Vector2(260f, 0f);
      }
    }

    protected override void OnMenuClosing() {
      base.OnMenuClosing();
    }

    /// <summary>
    /// Ignores screens other than this menu's MenuName.
    /// </summary>
    private void OnMainMenuShown(string screenName) {
      
      if (screenName != MenuName) {
        return;
      }

      UpdateVersion();
      UpdateUserDisplayName();
    }

    /// <summary>
    /// The help-and-options controller's navigation data is reset each time the panel opens.
    /// </summary>
    public void OnHelpAndOptions() {
      rootNavigationController.gameObject.SetActive(false);
      helpAndOptionsNavigationController.gameObject.SetActive(true);
      helpAndOptionsNavigationController.ResetNavigationData();

      UpdateVersion();
      UpdateUserDisplayName();
    }

    public void OnBackToRoot() {
      rootNavigationController.gameObject.SetActive(true);
      helpAndOptionsNavigationController.gameObject.SetActive(false);

      UpdateVersion();
      UpdateUserDisplayName();
    }

    public void OnCredits() {
      YagaEventsHelper.PostAddMenuEvent(playerController, "credits_menu");
    }

    /// <summary>
    /// Options, help, cheats and controller layout also reset the root navigation data; credits,
    /// achievements and save slots do not.
    /// </summary>
    public void OnOptionsPressed() {
      YagaEventsHelper.PostAddMenuEvent(playerController, "options_menu");
      rootNavigationController.ResetNavigationData();
    }

    public void OnHelpPressed() {
      YagaEventsHelper.PostAddMenuEvent(playerController, "hints_menu");
      rootNavigationController.ResetNavigationData();
    }

    public void OnQuitToTitle() {
      CloseMenu();
      YagaGame.Director.ReturnToTitleScreen();
    }

    public void OnCheatsPressed() {
      YagaEventsHelper.PostAddMenuEvent(playerController, "cheats_menu");
      rootNavigationController.ResetNavigationData();
    }

    public void OnControllerButtonsPressed() {
      YagaEventsHelper.PostAddMenuEvent(playerController, "controller_button_layout_menu");
      rootNavigationController.ResetNavigationData();
    }

    public void OnExitPressed() {
      Application.Quit();
    }

    public void OnSaveSlot() {
      YagaEventsHelper.PostAddMenuEvent(playerController, "save_slots");
    }

    /// <summary>
    /// When the root panel is hidden, cancel returns to it; at root, cancel behaves like pressing
    /// Play.
    /// </summary>
    protected override void OnUserPressedCancel() {
      if (!rootNavigationController.gameObject.activeSelf) {
        OnBackToRoot();
      } else {
        PlayGame(PlayGameButton);
      }
    }

    /// <summary>
    /// The button is disabled before the menu closes so repeated presses do nothing; isFirstMenu
    /// picks MenuStartGame for the first start, then is cleared so later calls use
    /// StartGameplay(true).
    /// </summary>
    public void PlayGame(Button button) {
      button.interactable = false;

      CloseMenu();

      if (isFirstMenu) {
        YagaGame.Director.MenuStartGame();
        isFirstMenu = false;
      } else {
        YagaGame.Director.StartGameplay(true);
      }
    }

    public void OnAchievementsPressed() {
      YagaEventsHelper.PostAddMenuEvent(playerController, "achievements_menu");
    }

    public void OnQuitToTitleScreen(Button button) {
    }

    public void OnQuitToDesktop() {
      Application.Quit();
    }

    protected override void OnUpdate() {
      base.OnUpdate();
    }
  }
}
