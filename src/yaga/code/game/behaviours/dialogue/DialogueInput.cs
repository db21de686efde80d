/*
 * Drives a radial dialogue-choice wheel. A choice can be picked by mouse hover, numbered buttons,
 * up/down menu buttons or the gamepad stick; the wheel rotates its own transform toward it, shows
 * its hover text and avatar, and reports confirmation through OnPlayerResponse. Show and Hide
 * scale the wheel with DOTween and attach or detach the select prompt's action. OnUpdate runs
 * input each frame and then syncs the prompt's block state, the navigation prompt and the avatar.
 * Index -1 stands for LeaveChoice; other indices refer both to Choices and to the DialogueChoices
 * data given through SetChoices, which input handling reads.
 */
using System.Collections.Generic;
using DG.Tweening;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game;
using yaga.code.game.scriptableobjects;
using yaga.code.game.scriptableobjects.datatypes;
using yaga.code.game.ui;
using yaga.code.game.utils;
using Cursor = UnityEngine.Cursor;

namespace yaga.code.game.behaviours.dialogue
{
	public class DialogueInput : YagaBehaviour
	{
		public List<DialogueChoiceFrame> Choices;
		public GameObject HoverTextContainer;
		public TextMeshProUGUI HoverText;

		public DialogueChoiceFrame LeaveChoice;
		public bool HideIvan = true;
		
		/// <summary>
		/// Starts false, so Show has an effect only after Hide has run.
		/// </summary>
		private bool hidden = false;

		/// <summary>
		/// Per choice, the direction in degrees from the wheel center to the choice's parent,
		/// shifted by +360.
		/// </summary>
		private List<float> simpleAngles;
		private List<KeyValuePair<float, float>> angles;
		
		private DialogueChoiceFrame selectedChoice;

		private ControllerAwarePrompt selectAction;
		protected PlayerController playerController;
		private Transform NavigationPrompt;
		private Image ivanAvatar;
		
		private SupportedController lastFrameController;
		/// <summary>
		/// Button index last pressed; releasing a button confirms only when it matches this one.
		/// </summary>
		private int shortcutChoice = 0;
		
		private DialogueChoices choices;
		
		private bool mouseHovering = false;
		private int lastHoveredChoice = -1;
		private bool isLeaveAllowed = false;

		public event PlayerResponse OnPlayerResponse;

		public override void GetReferences()
		{
			base.GetReferences();

			// select_prompt and prompt_navigate are looked up as siblings under the parent,
			// ivan_profile as a child.
			Transform child = this.transform.parent.Find("select_prompt");
			selectAction = child.GetComponent<ControllerAwarePrompt>();

			NavigationPrompt = transform.parent.Find("prompt_navigate");
			if (NavigationPrompt)
				NavigationPrompt.gameObject.SetActive(false);

			if (transform.Find("ivan_profile"))
				ivanAvatar = transform.Find("ivan_profile").GetComponent<Image>();

			// lets do angles :(
			this.ComputeAngles();	

			if (HoverTextContainer != null)
				this.HoverTextContainer.SetActive(false);
		}

		public void SetLeaveEnabled(bool enabled)
		{
			this.isLeaveAllowed = enabled;
		}

		public void SetChoices(DialogueChoices choices)
		{
			this.choices = choices;
		}

		/// <summary>
		/// Step 1: Atan2 gives -180..180 and +360 makes it positive, so a choice straight above
		/// gives 90 + 360 = 450. Step 2 reads neighbours i+1 and i-1, so it needs at least two
		/// choices. Example with 450, 405, 360: the middle choice has gaps of 45 on both sides.
		/// That gives left = 405 + 22.5 = 427.5 and right = 382.5, stored as (67.5, 22.5).
		/// </summary>
		private void ComputeAngles()
		{
			// 1. Compute a simple angle per frame
			this.simpleAngles = new List<float>();
			Vector3 center = this.transform.position;
			foreach (var item in Choices)
			{
				Vector3 vdiff = item.transform.parent.position - center;
				vdiff = vdiff.normalized;
				simpleAngles.Add((Mathf.Atan2(vdiff.y, vdiff.x) * Mathf.Rad2Deg) + 360);
			}

			// 2. For each simple angle, compute a min and max angles
			this.angles = new List<KeyValuePair<float, float>>();
			for (int i = 0; i < simpleAngles.Count; i++)
			{
				float left, right, leftHalfSector, rightHalfSector;
				if (i == 0)
				{
					rightHalfSector = leftHalfSector = Mathf.Abs(simpleAngles[i + 1] - simpleAngles[i]);
				}
				else if (i == simpleAngles.Count - 1)
				{
					leftHalfSector = rightHalfSector = Mathf.Abs(simpleAngles[i] - simpleAngles[i - 1]);
				}
				else
				{
					leftHalfSector = Mathf.Abs(simpleAngles[i] - simpleAngles[i - 1]);
					rightHalfSector = Mathf.Abs(simpleAngles[i + 1] - simpleAngles[i]);
				}
				left = simpleAngles[i] + (leftHalfSector / 2f);
				right = simpleAngles[i] - (rightHalfSector / 2f);

				angles.Add(new KeyValuePair<float, float>(left - 360, right - 360));
			}
		}

		public void Show(PlayerController playerController)
		{
			if (!hidden)
				return;

			// Stops a pending hide tween before scaling back up.
			this.transform.DOKill();
			Tween t = this.transform.DOScale(1f, 0.6f).SetDelay(0.1f).SetEase(Ease.OutBack);
			this.playerController = playerController;

			if (Globals.Instance)
			{
				// The select action is attached only when Globals.Instance exists.
				selectAction.SetPlayerController(playerController, 
					Globals.Instance.GameFeelTweakables.PromptInputDelay);

				selectAction.OnUserAction += this.OnSelectAction;
			}

			hidden = false;
		}

		/// <summary>
		/// With fast, scale drops to zero at once; otherwise it shrinks after delay, but only when
		/// HideIvan is true. Clearing playerController makes HandleInput return early.
		/// </summary>
		public void Hide(float delay, bool fast = false)
		{
			if (hidden == true)
				return;

			if (fast)
			{
				this.transform.DOKill();
				this.transform.localScale = Vector2.zero;
			}
			else
			{
				if (HideIvan == true)
				{
					this.transform.DOKill();
					Tween t = this.transform.DOScale(0f, 0.4f).SetDelay(delay).SetEase(Ease.InExpo);
				}
			}

			if (HoverTextContainer != null)
				this.HoverTextContainer.SetActive(false);

			playerController = null;
			selectAction.OnUserAction -= this.OnSelectAction;

			hidden = true;
		}

		public override void OnUpdate()
		{
			base.OnUpdate();
			HandleInput();

			// Reapplies the hovered choice when the mouse is still over it but the selection was
			// cleared, for example after a confirm or a controller change.
			if (this.mouseHovering && selectedChoice == null)
			{
				this.OnChoiceSelected(this.lastHoveredChoice);
				// -180 points the wheel at the Leave side.
				float angle = lastHoveredChoice != -1 ? simpleAngles[lastHoveredChoice] : -180f;
				RotateBackground(angle);
			}

			// The select prompt cannot fire while nothing is selected.
			selectAction.Blocked = this.selectedChoice == null;

			if (NavigationPrompt)
			{
				if (playerController)
				{
					SupportedController scheme = YagaInput.GetCurrentYagaController(playerController);
					NavigationPrompt.gameObject.SetActive(scheme != SupportedController.Keyboard);
				}
				else
				{
					NavigationPrompt.gameObject.SetActive(false);
				}
			}

			// With nothing selected, the avatar returns to neutral.
			if (selectedChoice == null)
			{
				this.UpdateAvatar(null, true);
				
				if (HoverTextContainer != null)
					this.HoverTextContainer.SetActive(false);
			}
		}

		public void DisableSelectAction()
		{
			selectAction.Blocked = true;

			if(NavigationPrompt)
				NavigationPrompt.gameObject.SetActive(false);
		}

		public void OnPointerEnter(int index)
		{
			mouseHovering = true;
			this.lastHoveredChoice = index;
			this.OnChoiceSelected(index);
			
			float angle = index != -1 ? simpleAngles[index] : -180f;
			this.RotateBackground(angle);
		}

		public void OnPointerExit(int index)
		{
			mouseHovering = false;
			this.OnChoiceDeselected();
		}

		public void OnPointerClick()
		{
			OnSelectAction(null);
		}

		public void OnPointerSelect(int index)
		{
			// No use for this. Use OnChoiceSelected and OnChoiceConfirmed.
		}

		/// <summary>
		/// The Keyboard scheme counts as mouse: the cursor is shown only then. Switching
		/// controllers drops the current selection, so one device cannot confirm another's pick.
		/// </summary>
		private void HandleInput()
		{
			if (this.playerController == null)
				return;

			if (UIControllerDisconnect.disconnectInProgress == true)
				return; // We're disconnected atm, no point in having UI responding to input

			SupportedController currentController = 
				YagaInput.GetCurrentYagaController(this.playerController);

			bool isMouse = currentController == SupportedController.Keyboard;
			Cursor.visible = isMouse;

			if (lastFrameController != currentController)
			{
				// If we change controller, deselect current choice.
				if (selectedChoice != null)
					OnChoiceDeselected();
			}

			if (isMouse)
			{
				HandleKeyboard();
				HandleArrowSelection();
			}
			else
			{
				HandleWheelRotation();
			}

			lastFrameController = currentController;
		}

		/// <summary>
		/// The four buttons map to indices 0–3 and are skipped when that choice does not exist.
		/// Pressing selects, holding shows the prompt pressed and blocks it, and releasing the same
		/// button confirms.
		/// </summary>
		private void HandleKeyboard()
		{
			string[] dialogueButton = new string[] {
				"Dialogue0", "Dialogue1", "Dialogue2", "Dialogue3"
			};

			for (int i = 0; i < dialogueButton.Length; i++)
			{
				if (!choices.HasChoice(i) || this.playerController == null)
					continue;

				if (playerController.PlayerInput.GetButtonDown(dialogueButton[i]))
				{
					shortcutChoice = i;
					OnChoiceSelected(i);
					RotateBackground(simpleAngles[i]);
				}

				if (playerController.PlayerInput.GetButton(dialogueButton[i]))
				{
					selectAction.Blocked = true;
					selectAction.SetPressedState();
				}

				if (playerController.PlayerInput.GetButtonUp(dialogueButton[i]) && shortcutChoice == i)
				{
					selectAction.Blocked = false;
					selectAction.SetIdleState();
					OnChoiceConfirmed(i);
				}
			}
		}
		
		protected virtual void HandleArrowSelection()
		{
			if (this.playerController == null)
				return;

			if (playerController.PlayerInput.GetButtonDown("MenuDown"))
				ChangeSelection(1);

			if (playerController.PlayerInput.GetButtonDown("MenuUp"))
				ChangeSelection(-1);
		}

		/// <summary>
		/// With nothing selected, down starts at index 0 and up at the last index; otherwise it
		/// steps from the current index by amount. The choices data then moves that to an available
		/// choice, and a -1 result becomes index 0.
		/// </summary>
		protected void ChangeSelection(int amount)
		{
			int index = -1;
			if (this.selectedChoice == null) // Select first choice.
			{
				index = amount <= 0 ? Choices.Count - 1 : 0;
				index = amount <= 0 ? 
					this.choices.GetPreviousAvailableChoice(index) : 
					this.choices.GetNextAvailableChoice(index);
			}
			else
			{
				int currentIndex = Choices.IndexOf(selectedChoice);
				index = amount <= 0 ? 
					this.choices.GetPreviousAvailableChoice(currentIndex + amount) : 
					this.choices.GetNextAvailableChoice(currentIndex + amount);
			}

			if (index == -1)
				index = 0; // Go to Leave choice.

			RotateBackground(simpleAngles[index]);
			OnChoiceSelected(index);
		}

		/// <summary>
		/// Stick input below 0.5 magnitude is ignored. The right half, between -90 and 90 degrees,
		/// maps to four slots at 67.5, 22.5, -22.5 and -67.5 degrees, and the nearest available one
		/// wins. Example: stick at 30 gives diffs of 37.5, 7.5, 52.5 and 97.5, so choice 1 is
		/// selected and the wheel snaps to 22.5. The left half selects Leave and points the wheel
		/// at 180.
		/// </summary>
		protected virtual void HandleWheelRotation()
		{
			Player input = playerController.PlayerInput;
			float minMagnitude = 0.5f;

			Vector2 direction = new Vector2
			{
				x = input.GetAxis("AxisHorizontal"), 
				y = input.GetAxis("AxisVertical")
			};

			if (direction.magnitude < minMagnitude)
				return; // Don't process joystick until min magnitude has been reached.

			// RotateBackground
			direction = direction.normalized;
			float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			RotateBackground(angle);

			bool somethingSelected = false;

			if (angle > -90 && angle < 90)
			{
				int index = -1;
				float minDiff = 180, finlAngle = 0;
				for (int i = 0; i < 4; i++)
				{
					if (!choices.HasChoice(i))
						continue; // Skip disabled choices.

					var ang = (90 - ((i) * 45) - (45 / 2f));
					var diff = Mathf.Abs(ang - angle);
					if (diff < minDiff)
					{
						index = i;
						minDiff = diff;
						finlAngle = ang;
					}
				}

				if (index != -1)
				{
					OnChoiceSelected(index);
					RotateBackground(finlAngle);
					somethingSelected = true;
				}
			}
			else
			{
				OnChoiceSelected(-1);
				RotateBackground(180);
				somethingSelected = true;
			}

			// Reached only when the stick is on the right half and no choice there is available.
			if (!somethingSelected)
				OnChoiceDeselected();
		}

		private void RotateBackground(float angle)
		{
			transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
		}

		/// <summary>
		/// Deselects first so only one frame is highlighted. The posted event carries the raw
		/// index, -1 for Leave. With ShowLocHelpers, the loc id replaces the hover text; newlines
		/// are removed, and empty text hides the container.
		/// </summary>
		public void OnChoiceSelected(int index)
		{
			this.OnChoiceDeselected();

			if (index == -1)
				selectedChoice = LeaveChoice;
			else
				selectedChoice = Choices[index];

			selectedChoice.Select();
			this.UpdateAvatar(selectedChoice.AvatarId);

			Globals.Instance.Events.PostPersistentEvent((uint)EventID.SudiceDialogOptionsSelected, new SudiceDialogOptionsSelectedEventArgs() { ChoiseIndex = index });

			if (this.HoverTextContainer != null)
			{
				string text = selectedChoice.GetHoverText;
				if (YagaGame.MetaData != null && YagaGame.MetaData.Settings.ShowLocHelpers)
					text = selectedChoice.EntryLocId;

				if (string.IsNullOrEmpty(text))
				{
					this.HoverTextContainer.SetActive(false);
				}
				else
				{
					text = text.Replace("\n", "");
					this.HoverTextContainer.SetActive(true);
					if (this.HoverText != null)
					{
						this.HoverText.text = text;
					}
				}
			}
		}
		
		public void PresentFirstChoice()
		{
			OnChoiceSelected(0);
			RotateBackground(simpleAngles[0]);
		}

		private void OnChoiceDeselected()
		{
			if (selectedChoice == null)
				return;

			selectedChoice.Deselect();
			selectedChoice = null;

			if (HoverTextContainer != null)
				this.HoverTextContainer.SetActive(false);
		}

		/// <summary>
		/// List.IndexOf returns -1 when the selection is not in Choices, and OnChoiceConfirmed
		/// treats that as leave.
		/// </summary>
		private void OnSelectAction(ControllerAwarePrompt sender)
		{
			if (selectedChoice != null)
				OnChoiceConfirmed(Choices.IndexOf(selectedChoice));
		}

		/// <summary>
		/// A non-negative index is checked against the choices data; a negative one needs
		/// LeaveChoice to exist. Leave is ignored entirely unless SetLeaveEnabled allowed it. The
		/// selection is cleared only when enabled, and listeners get the index together with the
		/// enabled flag.
		/// </summary>
		private void OnChoiceConfirmed(int index)
		{            
			bool enabled = true;

			if (index >= 0)
				enabled = choices.IsChoiceInteractable(index);
			else
				enabled = LeaveChoice != null;

			if(index < 0 && !this.isLeaveAllowed)
			{
				return;
			}

			if (enabled)
				selectedChoice = null;

			OnPlayerResponse?.Invoke(index, enabled);
		}

		/// <summary>
		/// Starts from the "neutral" icon; a given id is lowercased, and an id with no icon keeps
		/// neutral.
		/// </summary>
		private void UpdateAvatar(string avatarId = null, bool fromUpdate = false)
		{
			ContentLibrary content = Globals.Content;
			DialogueIcon icon = content.DialogueIconLibrary.GetById("neutral");

			if (avatarId != null)
			{
				avatarId = avatarId.ToLowerInvariant();
				DialogueIcon tmpIcon = content.DialogueIconLibrary.GetById(avatarId);

				if (tmpIcon != null)
				{
					icon = tmpIcon;
				}
			}

			if (ivanAvatar)
				ivanAvatar.sprite = icon.Icon;
		}
	}
}
