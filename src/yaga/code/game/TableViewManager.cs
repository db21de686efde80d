/*
 * Base behaviour for scrollable menu tables that keeps a ScrollRect, an optional Slider and the
 * currently targeted cell in step. The per-frame pass hides the slider when the content fits,
 * clamps the scroll position, scrolls toward the current cell and copies the scroll position to
 * the slider; subclasses may replace this pass. SliderIsMoved is shared with subclasses: manual
 * input sets it to stop automated scrolling, and subclasses clear it when a cell is selected.
 * isInFocus, set by MouseEnter and MouseExit, gates scroll-wheel input.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.game.ui;
using yaga.code.game.utils;

namespace yaga.code.game
{
    public class TableViewManager : MonoBehaviour
    {
        [Header("Tables")]
        public RectTransform TableRectTransform;
        public ScrollRect TableScrollRect;

        [Header("Table Sliders")]
        public Slider TableSlider;

        public float ScrollWheelSped = 10;

        /// <summary>
        /// currentCell is the expanded cell chosen through CellSelected. currentCellRectTransform
        /// is the rect that the bring-into-view logic follows.
        /// </summary>
        protected CharacterScreenExpandingCell currentCell;
        protected RectTransform currentCellRectTransform;

        /// <summary>
        /// Created by InitializeTable, which must run before CellSelected iterates the list.
        /// </summary>
        protected List<CharacterScreenTableCell> cellList;
        protected bool hasSetFirstItem;

        private float travel;

        private bool isInFocus;

        // This is used to determine user impact on automated movement in game
        protected bool SliderIsMoved = true;

        protected void InitializeTable()
        {
            this.cellList = new List<CharacterScreenTableCell>();
        }

        /// <summary>
        /// The clamp runs before the auto-scroll here, so a step taken by BringExpandingCellInView
        /// is clamped only on the next frame.
        /// </summary>
        protected virtual void UpdateTableView()
        {
            this.HideSliderIfNotEnoughContent();

            this.ContainScroolViewInTableView();

            this.BringExpandingCellInView();

            this.UpdateSliderPositionDependingOnContentSize();
        }

        #region Scroll View Tricks

        /// <summary>
        /// Moves the scroll position toward currentCellRectTransform by one normalized unit per
        /// second of UI time, with no speed factor. It does nothing while no cell rect is set. Cell
        /// edges are fractions of the table height clamped to 0..1, while the viewport edges are
        /// divided by the table rect's y.
        /// </summary>
        public void BringExpandingCellInView()
        {
            if (this.currentCellRectTransform)
            {
                var cellTop = Mathf.Clamp(Mathf.Abs(this.currentCellRectTransform.anchoredPosition.y) / this.TableRectTransform.rect.height, 0, 1);
                var cellBottom = Mathf.Clamp((Mathf.Abs(this.currentCellRectTransform.anchoredPosition.y) + this.currentCellRectTransform.rect.height) / this.TableRectTransform.rect.height, 0, 1);
                var viewportTop = Mathf.Clamp(Mathf.Abs(this.TableRectTransform.offsetMax.y) / Mathf.Abs(this.TableRectTransform.rect.y), 0, 1);
                var viewoportBottom = Mathf.Clamp(Mathf.Abs(this.TableRectTransform.offsetMin.y) / Mathf.Abs(this.TableRectTransform.rect.y), 0, 1);

                if (viewportTop > cellTop)
                {
                    this.TableScrollRect.verticalNormalizedPosition += YagaTime.GetElapsedUITime();
                }
                else if (1 - viewoportBottom < cellBottom)
                {
                    this.TableScrollRect.verticalNormalizedPosition -= YagaTime.GetElapsedUITime();
                }
            }
        }

        // This function prevents the table from jump when it has enough content
        public void ContainScroolViewInTableView()
        {
            // Compares the content height with the scroll rect height through sizeDelta. When the
            // content is taller, an overshoot such as 1.05 is clamped back to 1.
            if (TableRectTransform.sizeDelta.y > TableScrollRect.GetComponent<RectTransform>().sizeDelta.y)
            {
                this.TableScrollRect.verticalNormalizedPosition = Mathf.Clamp(this.TableScrollRect.verticalNormalizedPosition, 0, 1);
            }
        }

        #endregion

        #region Slider Control

        public void HideSliderIfNotEnoughContent()
        {
            if (this.TableSlider)
            {
                // The slider is shown only while the content is taller than the scroll rect, using
                // the same sizeDelta test as the clamp.
                this.TableSlider.gameObject.SetActive(TableRectTransform.sizeDelta.y > TableScrollRect.GetComponent<RectTransform>().sizeDelta.y);
            }
        }

        public void UpdateSliderPositionDependingOnContentSize()
        {
            // Copies the scroll position to the slider only when the two differ, so an unchanged
            // frame does not rewrite the slider value.
            if (this.TableSlider && TableScrollRect.verticalNormalizedPosition != this.TableSlider.value)
            {
                this.TableSlider.value = TableScrollRect.verticalNormalizedPosition;
            }
        }

        #endregion

        #region Cell Callbacks

        // Called on expanding cell being clicked
        public void CellSelected(CharacterScreenExpandingCell selectedCell)
        {
            // Minimizes every other cell in cellList, so the selected cell is the only one left
            // unminimized, then makes it the scroll target.
            foreach (CharacterScreenExpandingCell cell in this.cellList)
            {
                if (cell != selectedCell)
                {
                    cell.Minimize();
                }
            }

            this.currentCell = selectedCell;
            this.currentCellRectTransform = this.currentCell.GetComponent<RectTransform>();
        }

        #endregion

        #region Scrollwheel Movement

        // Called via triggers on each cell in the table
        public void MouseEnter()
        {
            this.isInFocus = true;
        }

        public void MouseExit()
        {
            this.isInFocus = false;
        }

        // Scroll wheel movement for the table
        protected void ScrollWheelUpdate()
        {
            // Wheel input is ignored unless the focus flag is set.
            if (!this.isInFocus)
                return;

            float movementValue = Input.GetAxis("Mouse ScrollWheel");

            // Any wheel movement sets SliderIsMoved, which stops subclass auto-scrolling. Only the
            // sign of the input is used: each frame moves ScrollWheelSped times deltaTime, for
            // example 10 x 0.016 = 0.16 of the range.
            if (movementValue > 0)
            {
                this.SliderIsMoved = true;
                this.TableScrollRect.verticalNormalizedPosition += this.ScrollWheelSped * Time.deltaTime;
            }
            else if (movementValue < 0)
            {
                this.SliderIsMoved = true;
                this.TableScrollRect.verticalNormalizedPosition -= this.ScrollWheelSped * Time.deltaTime;
            }
        }

        // This function is called on slider clicked
        // Purpose is to prevent manual movement and automated movement conflicts
        public void SliderClicked()
        {
            this.SliderIsMoved = true;
        }

        // This function was need to overcome unity slider limitation
        public void SliderIsDragged()
        {
            this.SliderIsMoved = true;
        }

        // This function is attached to slider value changed event
        // it'll only kick in when user will drag slider with mouse
        public void SliderValueChanged()
        {
            // Writes the slider value into the scroll rect;
            // UpdateSliderPositionDependingOnContentSize does the reverse every frame.
            if (this.TableSlider)
            {
                this.TableScrollRect.verticalNormalizedPosition = this.TableSlider.value;
            }
        }

        #endregion
    }
}
