/*
 * Runs the breakdown confirmation dialog. Its confirm and cancel prompts, and the
 * OnBreakClick/OnCancelBreakClick button hooks, which pass a null sender, call ConfirmBreakdown or
 * CancelBreakdown on the delegate given to ResetMenu. ResetMenu also links both prompts to the
 * player's controller. Because the handlers call the delegate directly, ResetMenu must run before
 * any prompt or button action.
 */
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.ui;
using yaga.code.game.utils;

namespace yaga.code.game
{
	public class BreakdownConfirmationManager : UnityEngine.MonoBehaviour
	{
		[UnityEngine.HeaderAttribute("Action Prompts")]
		public ControllerAwarePrompt ConfirmActionPrompt;
		public ControllerAwarePrompt CancelActionPrompt;
		
		//Variables
		private BreakdownConfirmationMenuDelegate inventoryManager;
		
		#region Start/Update
		void Start()
		{
			// Select Action Prompt
			ConfirmActionPrompt.OnUserAction += OnBreakdown;
			
			// Cancel Action Prompt
			CancelActionPrompt.OnUserAction += OnCancelCraft;
		}
		
		void Destroy()
		{
			// Destroy event subscription
			ConfirmActionPrompt.OnUserAction -= OnBreakdown;
			// Removes the two prompt handlers that Start adds.
			CancelActionPrompt.OnUserAction -= OnCancelCraft;
		}
		
		#endregion Start/Update
		
		#region Initialisation
		public void ResetMenu(PlayerController playerController, BreakdownConfirmationMenuDelegate inventoryManager)
		{
			// Set the reference for the inventory manager
			this.inventoryManager = inventoryManager;
			
			// Links both prompts to the given player's controller.
			ConfirmActionPrompt.SetPlayerController(playerController, 0f);
			CancelActionPrompt.SetPlayerController(playerController, 0f);
		}
		
		#endregion Initialisation
		
		#region Button clicks
		public void OnBreakClick()
		{
			OnBreakdown(null);
		}
		
		public void OnCancelBreakClick()
		{
			OnCancelCraft(null);
		}
		
		#endregion Button clicks
		
		#region Prompt events
		
		/// <summary>
		/// Confirm the breakdown of an item.
		/// </summary>
		private void OnBreakdown(ControllerAwarePrompt sender)
		{
			inventoryManager.ConfirmBreakdown();
		}
		
		/// <summary>
		/// Invoked when the Back is clicked.
		/// </summary>
		private void OnCancelCraft(ControllerAwarePrompt sender)
		{
			inventoryManager.CancelBreakdown();
		}
		#endregion
	}
}
