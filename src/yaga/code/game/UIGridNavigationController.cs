/*
 * Moves the selection through a grid of UI elements. The subcategory index of the element being
 * left is carried over to the element being entered.
 */
using UnityEngine;
using yaga.code.game.enums;
using yaga.code.game.utils;

namespace yaga.code.game
{
    public class UIGridNavigationController : UINavigationController
    {
        int currentSubcategoryIndex = -1;

        protected override void HandleMenuMovement(int direction)
        {
            // The subcategory is read from the element that is still current, before the index
            // moves.
            UpdateSubcategoryIndex();
            YagaEventsHelper.PostUISoundEvent(UISfx.MenuMove);
            var prevIndex = currentIndex;
            currentIndex += direction;
            ValidateIndex();
            // If ValidateIndex leaves the index where it was, nothing is deselected or reselected,
            // although the move sound has already played.
            if (currentIndex != prevIndex)
            {
                DeselectAllHighlightedButtons();
                UIElements[currentIndex].CurrentSubcategoryIndex = currentSubcategoryIndex;
                UIElements[currentIndex].Selected();
            }
        }

        private void UpdateSubcategoryIndex()
        {
            currentSubcategoryIndex = UIElements[currentIndex].CurrentSubcategoryIndex;
        }

        public int GetSubcategoryIndex()
        {
            return currentSubcategoryIndex;
        }
    }
}
