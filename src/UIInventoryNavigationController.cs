/*
 * Moves a selection over a flat list of navigation elements laid out as a grid with
 * NumberOfItemsPerLine columns, driven by Rewired menu buttons. Update reads at most one direction
 * per frame. It wraps the column or clamps the row, rebuilds currentIndex from row and column,
 * then deselects highlighted buttons and selects the element at currentIndex. ValidateIndex pulls
 * an index that lands past either end of the list back inside it, and ResetNavigationController
 * empties the list and returns all three indexes to zero.
 */
using System;
using Rewired;
using UnityEngine;
using dorvino.code.game;
using yaga.code.game;

public class UIInventoryNavigationController : UINavigationController
{
    public int NumberOfItemsPerLine = 5;
    public int NumberOfLinesPerScreen = 5;
    
    /// <summary>
    /// Column and row of the selection, kept in step with the inherited currentIndex as yIndex *
    /// NumberOfItemsPerLine + xIndex.
    /// </summary>
    private int xIndex = 0;
    private int yIndex = 0;

    public void ResetCurrentIndex()
    {
        xIndex = 0;
        yIndex = 0;
        currentIndex = 0;
    }

    public void ResetNavigationController()
    {
        UIElements.Clear();
        ResetCurrentIndex();
    }

    private void Update()
    {
        // While skipFrames is positive, input is ignored and one frame is counted off per Update.
        if (skipFrames > 0)
        {
            skipFrames--;
            return;
        }

        if (UIElements.Count == 0)
        {
            return;
        }

        Player p = TryGetPlayerInput();

        // The else-if chain handles one direction per frame, so if several are pressed together
        // left wins, then right, up and down.
        if (p.GetButtonDown("MenuLeft"))
        {
            UpdateLeftRightIndex("MenuLeft");
            DeselectAllHighlightedButtons();
            UIElements[currentIndex].Selected();
        }
        else if (p.GetButtonDown("MenuRight"))
        {
            UpdateLeftRightIndex("MenuRight");
            DeselectAllHighlightedButtons();
            UIElements[currentIndex].Selected();
        }
        else if (p.GetButtonDown("MenuUp"))
        {
            UpdateUpDownIndex("MenuUp");
            DeselectAllHighlightedButtons();
            UIElements[currentIndex].Selected();
        }
        else if (p.GetButtonDown("MenuDown"))
        {
            UpdateUpDownIndex("MenuDown");
            DeselectAllHighlightedButtons();
            UIElements[currentIndex].Selected();
        }
    }

    void UpdateUpDownIndex(string input)
    {
        if (input == "MenuDown")
        {
            yIndex += 1;
        }
        else if (input == "MenuUp")
        {
            yIndex -= 1;
        }

        // Counts a partial last row too: 12 items at 5 per line gives 2.4, so yIndex is clamped
        // to 0..2.
        float totalNumberOfLines = (float)UIElements.Count / (float)NumberOfItemsPerLine;
        
        yIndex = Mathf.Clamp(yIndex, 0, Mathf.CeilToInt(totalNumberOfLines) - 1);

        // Rows stop at the top and bottom edges, while columns wrap in UpdateLeftRightIndex.
        currentIndex = (yIndex * NumberOfItemsPerLine) + xIndex;

        ValidateIndex();
    }

    void UpdateLeftRightIndex(string input)
    {
        if (input == "MenuLeft")
        {
            xIndex -= 1;
        }
        else if (input == "MenuRight")
        {
            xIndex += 1;
        }
        
        // Columns wrap inside the current row: with 5 per line, left from column 0 goes to column
        // 4 and right from column 4 goes to column 0, and yIndex does not change.
        if (xIndex < 0)
        {
            xIndex = NumberOfItemsPerLine - 1;
        }
        else if(xIndex > NumberOfItemsPerLine - 1)
        {
            xIndex = 0;
        }
        
        // On a partial last row a column can point past the last item: with 12 items, row 2 and
        // column 3 give 13, which ValidateIndex then pulls back into range.
        currentIndex = (yIndex * NumberOfItemsPerLine) + xIndex;

        ValidateIndex();
    }
    
    /// <summary>
    /// Below zero, the index goes to the last element if ElementsAreLoopable and otherwise to the
    /// first, and the grid position is set to 0,0. At or past the end it goes to the first element
    /// if loopable and otherwise to the last, and the grid position is rebuilt from the element
    /// count rather than from the new index.
    /// </summary>
    protected override void ValidateIndex()
    {
        if (currentIndex < 0)
        {
            currentIndex = (ElementsAreLoopable) ? UIElements.Count - 1 : 0;
            xIndex = 0;
            yIndex = 0;
        }
        else if (currentIndex >= UIElements.Count)
        {
            currentIndex = (ElementsAreLoopable) ? 0 : UIElements.Count - 1;
            xIndex = UIElements.Count % NumberOfItemsPerLine;
            yIndex = (int)(Mathf.Floor( UIElements.Count / NumberOfItemsPerLine ));
        }
    }

    public void UpdateNavigationIndexWithCell(UINavigationElement cell)
    {
        currentIndex = UIElements.IndexOf(cell);
        // Converts a list position back to grid coordinates: index 7 with 5 per line gives row 1
        // and column 2.
        yIndex = currentIndex / NumberOfItemsPerLine;
        xIndex = currentIndex - (yIndex *  NumberOfItemsPerLine);
    }

    public UINavigationElement GetCurrentElement()
    {
        // Validates before indexing so that an out-of-range currentIndex is pulled back into the
        // list first.
        ValidateIndex();
        return UIElements[currentIndex];
    }

    public int CurrentSelectedItemIndex()
    {
        return currentIndex;
    }
}
