/*
 * Drives gamepad and keyboard selection over an ordered list of UI elements, and lets mouse
 * pointer callbacks move the same selection. Each frame it reads Rewired input from a stored
 * PlayerController, or from player 0 of the current game state when none was supplied. The shared
 * state is currentIndex, where -1 means nothing is selected. Movement, pointer events and OnEnable
 * change it, ValidateIndex wraps or clamps it, and a change usually deselects every element before
 * calling Selected on the new one. Vertical buttons step through the list, while horizontal
 * buttons either step as well or change the current element's option.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.enums;
using yaga.code.game.utils;
namespace yaga.code.game
{
    public class UINavigationController : MonoBehaviour
    {
        public delegate void LeftNavigation();
        public event LeftNavigation OnLeftNavigation;

        public delegate void RightNavigation();
        public event RightNavigation OnRightNavigation;

        public List<UINavigationElement> UIElements;

        public bool ElementsAreLoopable = true;

        public bool FirstElementIsSelected = false;

        public bool UseLeftStick = true;

        public bool LeftRightNavigation;

        private GameObject LastClickedItem;
        protected int currentIndex = -1;
        private PlayerController playerController;
        protected int skipFrames = 0;

        private UINavigationPlatformView _uiNavigationPlatformView;
        private bool checkedForUINavigationPlatformView = false;
        /// <summary>
        /// Runs GetComponent only once. The flag records that the lookup happened, so a missing
        /// component (null) is not searched for again on every access.
        /// </summary>
        private UINavigationPlatformView uiNavigationPlatformView
        {
            get
            {
                if (!checkedForUINavigationPlatformView)
                {
                    checkedForUINavigationPlatformView = true;
                    _uiNavigationPlatformView = GetComponent<UINavigationPlatformView>();
                }
                return _uiNavigationPlatformView;
            }
        }

        public void UpdatePlayerController(PlayerController controller)
        {
            playerController = controller;
        }


        /// <summary>
        /// Returns the stored controller's input. Otherwise it takes player 0 from the current game
        /// state and stores that player's PlayerController, so later calls skip the lookup.
        /// </summary>
        protected Rewired.Player TryGetPlayerInput()
        {
            if (playerController != null)
            {
                return playerController.PlayerInput;
            }


            var player = Globals.Instance.CurentGameState.GetPlayer(0);
            playerController = player.GetComponent<PlayerController>();
            return playerController.PlayerInput;
        }

        void Start()
        {
            // Makes the first three Update calls return before any input is read or any element is
            // auto-selected.
            skipFrames = 3;
        }
        private void OnEnable()
        {
            // With no selection there is nothing to restore. Otherwise the index is brought back
            // into range before re-selecting, in case the list shrank while the object was
            // disabled.
            if (currentIndex == -1)
            {
                return;
            }

            ValidateIndex();
            UIElements[currentIndex].Selected();
        }

        // Update is called once per frame
        void Update()
        {
            if (skipFrames > 0)
            {
                skipFrames--;
                return;
            }
            
            // An index past the end of the list (for example after elements were removed) is reset
            // to the first element, whatever ElementsAreLoopable says.
            if (this.UIElements.Count <= currentIndex)
            {
                currentIndex = 0; // We'll take preference over the element bool...
                UIElements[currentIndex].Selected();
            }

            // Runs every frame, so an empty selection is replaced by the first element here,
            // including after PointerExit or ResetNavigationData set the index to -1.
            if (FirstElementIsSelected)
            {
                if (UIElements.Count > 0 && this.currentIndex == -1)
                {
                    currentIndex = 0;
                    UIElements[currentIndex].Selected();
                }
            }

            if (UIControllerDisconnect.disconnectInProgress) return;
            var player = TryGetPlayerInput();

            // These branches form a single else-if chain, so at most one action happens per frame.
            // The order sets the priority: confirm, vertical moves, horizontal stepping,
            // horizontal option changes, then held horizontal buttons.
            if (player.GetButtonDown("AButton") && currentIndex >= 0 && currentIndex < UIElements.Count)
            {
                UIElements[currentIndex].Trigger();
            }

            else if (player.GetButtonDown(UseLeftStick ? "MenuUp" : "RightMenuUp"))
            {
                HandleMenuMovement(-1);
            }

            else if (player.GetButtonDown(UseLeftStick ? "MenuDown" : "RightMenuDown"))
            {
                HandleMenuMovement(1);
            }
            else if (LeftRightNavigation && player.GetButtonDown(UseLeftStick ? "MenuRight" : "RightMenuRight"))
            {
                HandleMenuMovement(1);
            }
            else if (LeftRightNavigation && player.GetButtonDown(UseLeftStick ? "MenuLeft" : "RightMenuLeft"))
            {
                HandleMenuMovement(-1);
            }
            else if (player.GetButtonDown(UseLeftStick ? "MenuLeft" : "RightMenuLeft"))
            {

                if (currentIndex == -1) return;

                if (OnLeftNavigation != null)
                {
                    OnLeftNavigation();
                }
                // Elements flagged isNavigationOnly turn the press into a move back through the
                // list; other elements step to their previous option.
                if (UIElements[currentIndex].isNavigationOnly)
                {
                    HandleMenuMovement(-1);
                }
                else
                {
                    UIElements[currentIndex].PreviousOption();
                }
            }
            else if (player.GetButtonDown(UseLeftStick ? "MenuRight" : "RightMenuRight"))
            {

                if (currentIndex == -1) return;

                if (OnRightNavigation != null)
                {
                    OnRightNavigation();
                }
                if (UIElements[currentIndex].isNavigationOnly)
                {
                    HandleMenuMovement(1);
                }
                else
                {
                    UIElements[currentIndex].NextOption();
                }
            }
            else if (player.GetButton(UseLeftStick ? "MenuLeft" : "RightMenuLeft"))
            {
                if (currentIndex == -1) return;
                UIElements[currentIndex].LeftPressed();
            }
            else if (player.GetButton(UseLeftStick ? "MenuRight" : "RightMenuRight"))
            {
                if (currentIndex == -1) return;
                UIElements[currentIndex].RightPressed();
            }
        }

        public void OnPointerClick(UnityEngine.EventSystems.BaseEventData eventData)
        {
            if (eventData.selectedObject != LastClickedItem)
            {
                LastClickedItem = eventData.selectedObject;
            }
        }

        /// <summary>
        /// Locates the element by reference. If it is not in the list, IndexOf gives -1, and
        /// ValidateIndex turns that into the last element when looping or the first otherwise.
        /// </summary>
        public void PointerEnteredObject(UINavigationElement selectedObject)
        {
            UpadeUIForMouseOverSelection();

            UpdateCurrentIndexWithElement(selectedObject);
            ValidateIndex();

            YagaEventsHelper.PostUISoundEvent(UISfx.MenuMove);
            UIElements[currentIndex].Selected();
        }


        /// <summary>
        /// The pointer's index is first mapped through the platform view when one exists. Entering
        /// the element that is already selected changes nothing and replays no sound.
        /// </summary>
        public void PointerEntered(int index)
        {
            // Need to map the index into the active index of the tab
            if (uiNavigationPlatformView != null)
            {
                index = uiNavigationPlatformView.GetMappedIndex(index);
            }


            if (currentIndex == -1 || currentIndex != index)
            {
                DeselectAllHighlightedButtons();
                currentIndex = index;
                ValidateIndex();

                YagaEventsHelper.PostUISoundEvent(UISfx.MenuMove);

                UIElements[currentIndex].Selected();

            }
        }

        /// <summary>
        /// Leaves no element highlighted and marks the selection empty, so the next vertical press
        /// starts from an end of the list.
        /// </summary>
        public void PointerExit()
        {
            DeselectAllHighlightedButtons();
            currentIndex = -1;
        }

        public void UpdateCurrentIndexWithElement(UINavigationElement element)
        {
            currentIndex = UIElements.IndexOf(element);
        }


        public void UpadeUIForMouseOverSelection()
        {
            DeselectAllHighlightedButtons();
        }

        /// <summary>
        /// Steps over inactive elements; if no active element can be reached, the selection stays
        /// where it was.
        /// </summary>
        protected virtual void HandleMenuMovement(int direction)
        {
            if (UIElements.Count == 0) return;

            YagaEventsHelper.PostUISoundEvent(UISfx.MenuMove);

            // prevIndex is restored if no active element can be reached. Example: four elements,
            // looping, index 1, direction 1, element 2 inactive: the loop visits 2, then stops at
            // 3.
            int prevIndex = currentIndex;
            int steps = 0;
            do
            {
                int beforeStep = currentIndex;
                currentIndex += direction;
                ValidateIndex();
                // When not looping, ValidateIndex clamps a step past an end back onto the same
                // index, which ends the search. The step count ends it when looping over a list
                // with no active element.
                if (currentIndex == beforeStep || ++steps > UIElements.Count)
                {
                    currentIndex = prevIndex;
                    break;
                }
            } while (!UIElements[currentIndex].gameObject.activeSelf);

            // The move sound above plays on every press, even when the selection stays put.
            if (currentIndex != prevIndex)
            {
                DeselectAllHighlightedButtons();
                UIElements[currentIndex].Selected();
            }
        }

        /// <summary>
        /// Wraps when looping (-1 becomes Count-1, Count becomes 0) and clamps to the nearest end
        /// otherwise. An empty list leaves no valid index to produce.
        /// </summary>
        protected virtual void ValidateIndex()
        {
            if (currentIndex < 0)
            {
                currentIndex = ElementsAreLoopable ? UIElements.Count - 1 : 0;
            }
            else if (currentIndex >= UIElements.Count)
            {
                currentIndex = ElementsAreLoopable ? 0 : UIElements.Count - 1;
            }
        }

        /// <summary>
        /// Keeps the element list but deselects everything and empties the selection.
        /// </summary>
        public void ResetNavigationData()
        {
            DeselectAllHighlightedButtons();
            currentIndex = -1;
        }

        public void DeselectAllHighlightedButtons()
        {
            for (int i = 0; i < UIElements.Count; i++)
            {
                //Checks if the element didn't get destroyed, for whatever reason
                if (UIElements[i] != null)
                    UIElements[i].Deselected();
            }
        }

        public void SetAllItemsInteractable(bool value)
        {
            foreach (var item in UIElements)
            {
                item.SetInteractable(value);
            }
        }

        /// <summary>
        /// Unlike ResetNavigationData, this empties the list itself and does not call Deselected on
        /// the removed elements.
        /// </summary>
        public void ResetNavigationController()
        {
            currentIndex = -1;
            UIElements.Clear();
        }

        /// <summary>
        /// With no selection (-1), ValidateIndex makes this return the last element when looping,
        /// or the first otherwise.
        /// </summary>
        public UINavigationElement GetCurrentElement()
        {
            ValidateIndex();
            return UIElements[currentIndex];
        }
    }
}
