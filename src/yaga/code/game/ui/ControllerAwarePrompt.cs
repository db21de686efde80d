/*
 * A UI prompt that shows the glyph of a UI action for the player's current controller and raises
 * OnUserAction when that action's button is pressed and then released. Each OnUpdate first
 * resolves player 0's PlayerController through Globals if none is set. It then redraws the glyph
 * when the active controller's name changes, counts down an input delay and polls input once the
 * delay is over and the prompt is not blocked. Last, it applies the hide-UI setting to the
 * CanvasGroup. GetReferences has to run before Blocked is set, because Blocked writes the cached
 * CanvasGroup.
 */
using DG.Tweening;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.scriptableobjects.datatypes;
using yaga.code.game.utils;
using Rewired;
using ralbevel.code.common;
using System;
using yaga.code.game.player;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace yaga.code.game.ui
{
    public class ControllerAwarePrompt : YagaBehaviour
    {
        public delegate void UserAction(ControllerAwarePrompt sender);
        /// <summary>
        /// Raised on release, and only when the matching press was seen by this prompt.
        /// </summary>
        public event UserAction     OnUserAction;

        public PromptType           PromptType; 
        [Strings.YagaProperty("yaga.code.game.Strings+UIInteractionsSet.Values")]
        public string               UIAction;
        public PromptUsage          Usage;
        public Image                Image;
        public GameObject           AssociatedButton;

        [Header("Button Enable/Disable")]
        public Button PromptButton;
        public TextMeshProUGUI ButtonText;
        public Color ButtonTextEnabled;
        public Color ButtonTextDisabled;

        [Header("Prompt Enable/Disable")]
        public Image PromptImage;
        public TextMeshProUGUI PromptText;
        public Color PromptTextEnabled;
        public Color PromptTextDisabled;

        /// <summary>
        /// Height given to the glyph image; its width follows from the sprite's aspect ratio.
        /// </summary>
        public float                MaxHeight = 15.0f;

        public PlayerController     CurrentController { get { return playerController; } }

        // private variables
        private PlayerController            playerController;
        private PromptAsset                 promptAsset;
        private string                      lastControllerName;
        private ControllerType              lastControllerType = ControllerType.Mouse;
        /// <summary>
        /// Tracks whether the highlighted sprite is showing, so sprites are only swapped when the
        /// state changes.
        /// </summary>
        private bool                        pressed				= false;
        /// <summary>
        /// Reduced each update by the elapsed UI time; input is ignored until it drops below zero.
        /// An inputDelay of 0.5 mutes the prompt for about half a second.
        /// </summary>
        private float                       delayedInputTime;
        private bool                        blocked;
        /// <summary>
        /// Set by a button-down seen while input is polled and cleared by SetPlayerController, so a
        /// button that was already held when the prompt was bound or unblocked does not fire on
        /// release.
        /// </summary>
        private bool                        canListenToButtonUpEvent;
        private CanvasGroup                 myCanvasGroup;
        /// <summary>
        /// Remembers that the hide-UI setting forced alpha to 0, so alpha is restored once when the
        /// setting clears rather than overwritten every frame.
        /// </summary>
        private bool                        hiddenByUISetting;
        private TextMeshProUGUI promptText;

        /// <summary>
        /// Blocking dims the prompt to half alpha, and OnUpdate then skips input polling entirely.
        /// </summary>
        public bool Blocked
        {
            get { return blocked; }
            set
            {
                blocked = value;
                myCanvasGroup.alpha = blocked ? .5f : 1;
            }
        }

        public override void GetReferences()
        {
            base.GetReferences();
            myCanvasGroup = GetComponent<CanvasGroup>();
            // An empty name makes the first controller check count any named controller as a
            // change.
            lastControllerName = string.Empty;
        }

        public override void Initialize()
        {
            base.Initialize();

            // Keeps an existing reference and only looks up a child TextMeshPro label when none is
            // set.
            if (promptText == null)
            {
                promptText = GetComponentInChildren<TextMeshProUGUI>();
            }

            // Visuals are drawn here only if a controller was bound before initialization;
            // otherwise the first OnUpdate draws them.
            if (playerController != null)
            {
                CheckCurrentControllerType();
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            
            // Without a bound controller, it tries player 0 from the current game state. With no
            // Globals it returns before input and UI-hidden handling.
            if (playerController == null)
            {
                if(Globals.Instance)
                {
                    gameplay.PlayerReference p = Globals.Instance.CurentGameState.GetPlayer(0);

                    if (p)
                    {
                        playerController = p.GetComponent<PlayerController>();
                    }
                }
                else
                {
                    return;
                }

                if (playerController == null)
                {
                    return;
                }
            }

            CheckCurrentControllerType();

            // Keeps counting while blocked, so a delay can run out during the block.
            delayedInputTime -= YagaTime.GetElapsedUITime();

            if (delayedInputTime < 0f && !blocked)
            {
                CheckUserInput();
            }

            if (myCanvasGroup && YagaGame.MetaData.Settings.IsUIHidden)
            {
                myCanvasGroup.alpha = 0;
                hiddenByUISetting = true;
            }
            else if (myCanvasGroup && hiddenByUISetting)
            {
                myCanvasGroup.alpha = blocked ? .5f : 1;
                hiddenByUISetting = false;
            }
        }

        // input logic based on source controller
        private void CheckUserInput()
        {
            // Refused interaction returns before the pressed state is touched, so the highlight
            // stays as it was.
            if (!InteractionAllowed())
            {
                return;
            }

            if (playerController.PlayerInput.GetButtonDown(UIAction))
            {
                canListenToButtonUpEvent = true;
            }

            // The flag is cleared even while a controller disconnect is in progress, so that press
            // is dropped rather than deferred.
            if (playerController.PlayerInput.GetButtonUp(UIAction) && canListenToButtonUpEvent)
            {
                canListenToButtonUpEvent = false;

                if(!UIControllerDisconnect.disconnectInProgress && OnUserAction!=null)
                    OnUserAction(this);                
            }

            // Holding the button keeps the highlighted sprite; letting go restores the normal one
            // on the next poll.
            if (playerController.PlayerInput.GetButton(UIAction))
            {
                SetPressedState();
            }
            else
            {
                SetIdleState();
            }
        }

        // highlight the prompt to indicate the user action
        public void SetPressedState()
        {
            if (pressed == false)
            {
                if (promptAsset != null && promptAsset.SpriteHighlighted!=null)
                {
                    UpdatePromptSprite(promptAsset.SpriteHighlighted);
                }
            }
            pressed = true;
		}

        // restore the prompt to indicate that the user is not pressing the button
        public void SetIdleState()
        {
            // The normal sprite is restored only when a highlight exists, matching the case where
            // SetPressedState swapped it.
            if (pressed == true)
            {
                if (promptAsset != null && promptAsset.SpriteHighlighted != null)
                {
                    UpdatePromptSprite(promptAsset.Sprite);
                }
            }
			pressed = false;
		}

        /// <summary>
        /// Change the visuals based on the currently active controller
        /// </summary>
        private void CheckCurrentControllerType()
        {
            // With no last active controller the current visuals are kept.
            Controller controller = playerController.GetLastActiveController();

            if(controller == null)
            { return; }

            // Controllers are told apart by name only, so a switch between two devices with the
            // same name does not redraw.
            if(lastControllerName!=controller.name)
            {
                ChangePromptVisuals(controller.name, controller.type);
            }
        }

        private void ChangePromptVisuals(string name, ControllerType controllerType)
        {
            lastControllerName = name;
            lastControllerType = controllerType;

            switch (PromptType)
            {
                case PromptType.PromptTypeDefault:
                    // Touch input hides both the glyph and its text label, since there is no
                    // button to show.
                    if (lastControllerName == "Touch Controller")
                    {
                        Image.enabled = false;

                        if (promptText != null)
                        {
                            promptText.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        if (promptText != null)
                        {
                            promptText.gameObject.SetActive(true);
                        }

                        UpdatePromptWithPromptAssets();
                    }

                    break;
                // Tutorial prompts show the glyph and text for every controller, touch included.
                case PromptType.PromptTypeTutorial:
                    if (promptText != null)
                    {
                        promptText.gameObject.SetActive(true);
                    }

                    UpdatePromptWithPromptAssets();
                    break;
                case PromptType.PromptTypeButton:
                    // Pointer and touch devices show the clickable AssociatedButton instead of a
                    // glyph, and other controllers show the glyph with the button hidden.
                    if (lastControllerName == "Mouse" || lastControllerName == "Keyboard" || lastControllerName == "Touch Controller" )
                    {
                        Image.gameObject.SetActive(false);
                        AssociatedButton.SetActive(true);
                    }
                    else
                    {
                        AssociatedButton.SetActive(false);
                        UpdatePromptWithPromptAssets();
                    }
                    break;
                case PromptType.PromptTypeHidden:
                    // Hidden prompts show no glyph for pointer or touch devices.
                    if (lastControllerName == "Mouse" || lastControllerName == "Keyboard" || lastControllerName == "Touch Controller")
                    {
                        Image.gameObject.SetActive(false);
                    }
                    else
                    {
                        UpdatePromptWithPromptAssets();
                    }
                    break;
            }
        }

        /// <summary>
        /// Ignores a missing Image or sprite. For a sprite whose bounds are 2 by 1 and a MaxHeight
        /// of 15, the image becomes 30 by 15.
        /// </summary>
        private void UpdatePromptSprite(Sprite sprite)
        {
            if (!Image)
            { return; }

            if (sprite == null)
            { return; }

            Image.sprite = sprite;

            float aspectRatio = sprite.bounds.size.x / sprite.bounds.size.y;
            Image.rectTransform.sizeDelta = new Vector2
            {
                x = MaxHeight * aspectRatio,
                y = MaxHeight
            };
        }

        /// <summary>
        /// Resets the press arming, uses the last active controller or falls back to "Mouse", and
        /// redraws right away even when the name has not changed. The controller passed in must not
        /// be null.
        /// </summary>
        public void SetPlayerController(PlayerController controller, float inputDelay = 0.0f)
        {
            canListenToButtonUpEvent = false;

            playerController = controller;

            string name = string.Empty;
            ControllerType controllerType = ControllerType.Mouse;
            Controller lastcontroller = playerController.GetLastActiveController();
            if (lastcontroller != null)
            {
                name = lastcontroller.name;
                controllerType = lastcontroller.type;
            }
            else
            {
                name = "Mouse";
                controllerType = ControllerType.Mouse;
            }

            ChangePromptVisuals(name, controllerType);

            delayedInputTime = inputDelay;
        }

        /// <summary>
        /// Reactivates the image first because the other branches may have hidden it.
        /// </summary>
        private void UpdatePromptWithPromptAssets()
        {
            if (Image != null)
            {
                Image.gameObject.SetActive(true);
                Image.enabled = true;
            }
            
            var assets = Globals.Instance.PromptAssetsLibrary.Assets;
            SupportedController currentController = YagaInput.GetCurrentYagaController(playerController);
            // Takes the first library asset that matches the action, the current controller and
            // the usage.
            promptAsset = assets.Find(x => x.Action == UIAction && x.Type == currentController && x.Usage == Usage);
            if (promptAsset != null)
                UpdatePromptSprite(promptAsset.Sprite);
            else
            {
                // With no asset the glyph is hidden and promptAsset stays null, so press
                // highlighting does nothing.
                Image.gameObject.SetActive(false);
                YagaDebug.LogWarning("Prompt asset missing: " + UIAction + " | " + currentController + " | " + Usage);
            }
        }

        /// <summary>
        /// Nothing is allowed while the director is loading. Button and Hidden prompts refuse mouse
        /// and keyboard but still accept touch, and the other types, Tutorial included, always
        /// allow input.
        /// </summary>
        private bool InteractionAllowed()
        {
            if(YagaGame.Director.IsDuringLoading())
            { return false; }

            switch (PromptType)
            {
                case PromptType.PromptTypeDefault:
                    return true;
                case PromptType.PromptTypeButton:
                    if (lastControllerName == "Mouse" || lastControllerName == "Keyboard" )
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                case PromptType.PromptTypeHidden:
                    if (lastControllerName == "Mouse" || lastControllerName == "Keyboard" )
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
            }

            return true;
        }

        /// <summary>
        /// Toggles the button's interactable state and tints the button text, prompt image and
        /// prompt text; all four references must be assigned.
        /// </summary>
        public void EnablePrompt(bool interact)
        {
            PromptButton.interactable = interact;
            ButtonText.color = interact ? ButtonTextEnabled : ButtonTextDisabled;
            PromptImage.color = interact ? Color.white : Color.grey;
            PromptText.color = interact ? PromptTextEnabled : PromptTextDisabled;
        }
    }
}
