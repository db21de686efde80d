/*
 * Drives the end-of-game menu. Its credits and back prompts open the credits menu or return to the
 * main menu, and the bottom bar stays hidden until the player gives input. Opening enters menu
 * mode with no post effects, and closing resumes gameplay with effects.
 */
using yaga.code.game.ui;
using yaga.code.game.utils;

namespace yaga.code.engine.ui.menus
{
	internal class EndGameMenuManager : YagaShowHideScreenManager 
	{
		public UnityEngine.GameObject BottomBar;
		public ControllerAwarePrompt CreditsButton;
		public ControllerAwarePrompt BackButton;

        private void Start()
        {
            // The prompt actions and the cancel input end in the same public handlers.
            CreditsButton.OnUserAction += CreditsButton_OnUserAction;
			BackButton.OnUserAction += BackButton_OnUserAction;
        }

		private void BackButton_OnUserAction(ControllerAwarePrompt sender)
        {
			OnBackPressed();
        }

        private void CreditsButton_OnUserAction(ControllerAwarePrompt sender)
        {
			OnCreditsPressed();
        }

        protected override void OnUserPressedCancel() 
		{
			OnBackPressed();
		}
		
		protected override void OnMenuAdded (YagaEventArgs eventArgs)
		{
			base.OnMenuAdded(eventArgs);
			CreditsButton.SetPlayerController(playerController);
			BackButton.SetPlayerController(playerController);
			// The bar is hidden on each open, and OnUpdate shows it again on the first frame that
			// has input.
			BottomBar.gameObject.SetActive(false);
			YagaGame.Director.EnterMenuMode(PostProcType.None);
		}

		protected override void OnMenuClosing ()
		{
			base.OnMenuClosing();
			YagaGame.Director.DoGameplay(playEffects: true);
		}

		protected override void OnUpdate ()
		{
			base.OnUpdate ();
			if (!isVisible)
				return;
			
			if (!BottomBar.gameObject.activeInHierarchy && YagaInput.HasInputThisFrame ())
			{
				BottomBar.gameObject.SetActive (true);
			}
		}

		public void OnCreditsPressed ()
		{
			YagaEventsHelper.PostAddMenuEvent (playerController, "credits_menu");
		}

		public void OnBackPressed ()
		{
			CloseMenu ();
			YagaGame.Director.DoMenuFromGameplay (playerController, "main_menu");
		}
	}
}
