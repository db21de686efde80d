/*
 * Builds the quest log as a scrollable table of quest cells for the current story, listing
 * unfinished quests before finished ones. ResetMenu clears the navigation list, recreates the cell
 * list and repopulates the panel. Update then runs the per-frame table pass and wheel scrolling
 * from TableViewManager. Selection events from the cells turn auto-scrolling on through
 * SliderIsMoved. BringCellInView then moves the view toward the navigation controller's current
 * cell at AutoScrollSpeed.
 */
using TMPro;
using yaga.code.game.scriptable_objects.narrative;
using yaga.code.game.user_data;
using yaga.code.game.user_data.data;
using yaga.code.game.user_data.states;
using yaga.code.game.utils;

namespace yaga.code.game
{
    using ui;
    using UnityEngine;

    public class QuestMenuManager : TableViewManager
    {
        [Header("Navigation Controllers")]
        public UINavigationController QuestsNavigationController;

        [Header("Table Cells")]
        public GameObject QuestCell;

        /// <summary>
        /// Measured in normalized scroll units per second of UI time, so at 0.5 a full pass over
        /// the list takes two seconds.
        /// </summary>
        public float AutoScrollSpeed = 0.5f;

        [Header("Deabugging")]
        public bool UsePlaceholderData = true;

        /// <summary>
        /// Ends with SliderIsMoved set, so the view stays still until a cell is selected.
        /// </summary>
        public void ResetMenu()
        {
            this.currentCell = null;
            this.QuestsNavigationController.UIElements.Clear();
            this.InitializeTable();
            this.PopulateQuestsPanel();
            this.SliderIsMoved = true;
        }

        private void Update()
        {
            this.UpdateTableView();

            this.ScrollWheelUpdate();
        }

        /// <summary>
        /// Uses the same order as the profile screen: auto-scroll toward the navigation cell, clamp
        /// when the content overflows, then mirror the position on the slider.
        /// </summary>
        protected override void UpdateTableView()
        {
            this.HideSliderIfNotEnoughContent();

            this.BringCellInView();

            this.ContainScroolViewInTableView();

            this.UpdateSliderPositionDependingOnContentSize();
        }

        /// <summary>
        /// Quests that the current story cannot resolve are skipped. When the summary has no
        /// localized string, the secondary text is set to empty rather than to the key. Each cell
        /// is added to the navigation list in table order.
        /// </summary>
        private void AddEntryForQuest(QuestState quest)
        {
            QuestDefinition questLoaded = YagaGame.Stories.CurrentStory.GetQuest(quest.QuestId);

            if (questLoaded == null)
                return;

            GameObject questCell = Instantiate(this.QuestCell);
            UINavigationElementQuest component = questCell.GetComponent<UINavigationElementQuest>();

            component.DisplayedText.text = questLoaded.QuestName;

            component.QuestThumbnail.sprite = questLoaded.Icon;

            string summaryStringId = quest.GetSummaryStringId();
            string descriptionText;
            if (LocalizedStrings.TryGetString(summaryStringId, out descriptionText))
            {
                component.DisplayedSecondaryText.text = descriptionText;
            }
            else
            {
                component.DisplayedSecondaryText.text = string.Empty;
            }

            component.QuestState.text = LocalizedStrings.GetString(this.GetStateLocalizationKey(quest.CurrentQuestState));

            component.QuestMenuManager = this;
            component.NavController = this.QuestsNavigationController;
            component.OnCellSelected += this.CellSelected;
            component.OnCellDeselected += this.CellDeselected;
            component.UpdateForFinishedState(quest.CurrentQuestState);
            component.transform.SetParent(this.TableRectTransform, false);
            this.QuestsNavigationController.UIElements.Add(component);
        }

        /// <summary>
        /// Old cells are destroyed even when no story is loaded, so a null story leaves the panel
        /// empty. Two passes over the same list put unfinished quests first, and each group keeps
        /// the GetActiveQuests order. Example: for Q1 in progress, Q2 finished and Q3 in progress,
        /// the rows are Q1, Q3, Q2.
        /// </summary>
        private void PopulateQuestsPanel()
        {
            foreach (Transform child in this.TableRectTransform)
            {
                Destroy(child.gameObject);
            }

            var activeQuests = YagaGame.CurrentGame.Narrative.GetActiveQuests();
            if (YagaGame.Stories.CurrentStory == null)
                return;

            foreach (var quest in activeQuests)
            {
                if (quest.CurrentQuestState != ProgressState.Finished)
                    this.AddEntryForQuest(quest);
            }

            foreach (var quest in activeQuests)
            {
                if (quest.CurrentQuestState == ProgressState.Finished)
                    this.AddEntryForQuest(quest);
            }
        }

        #region Scroll View Control

        /// <summary>
        /// Uses the same fractional edge test as the profile screen. If the current cell's top is
        /// above the viewport top, the position rises; if its bottom is below the viewport bottom,
        /// it falls, by AutoScrollSpeed times UI time per frame. Nothing moves once SliderIsMoved
        /// is set.
        /// </summary>
        public void BringCellInView()
        {
            if (this.QuestsNavigationController.UIElements.Count == 0)
                return;

            if (this.QuestsNavigationController.GetCurrentElement() && !this.SliderIsMoved)
            {
                this.currentCellRectTransform = this.QuestsNavigationController.GetCurrentElement().GetComponent<RectTransform>();

                var cellTop = Mathf.Clamp(Mathf.Abs(this.currentCellRectTransform.anchoredPosition.y) / this.TableRectTransform.rect.height, 0, 1);
                var cellBottom = Mathf.Clamp((Mathf.Abs(this.currentCellRectTransform.anchoredPosition.y) + this.currentCellRectTransform.rect.height) / this.TableRectTransform.rect.height, 0, 1);
                var viewportTop = Mathf.Clamp(Mathf.Abs(this.TableRectTransform.offsetMax.y) / Mathf.Abs(this.TableRectTransform.rect.height), 0, 1);
                var viewoportBottom = Mathf.Clamp((this.TableRectTransform.rect.height - Mathf.Abs(this.TableRectTransform.offsetMin.y)) / Mathf.Abs(this.TableRectTransform.rect.height), 0, 1);

                if (cellTop < viewportTop)
                {
                    this.TableScrollRect.verticalNormalizedPosition += this.AutoScrollSpeed * YagaTime.GetElapsedUITime();
                }
                else if (cellBottom > viewoportBottom)
                {
                    this.TableScrollRect.verticalNormalizedPosition -= this.AutoScrollSpeed * YagaTime.GetElapsedUITime();
                }
            }
        }

        /// <summary>
        /// Selection re-enables auto-scrolling and gives the table wheel focus.
        /// </summary>
        private void CellSelected(UINavigationElementQuest cell)
        {
            this.SliderIsMoved = false;
            this.currentCellRectTransform = cell.GetComponent<RectTransform>();
            this.MouseEnter();
        }

        private void CellDeselected(UINavigationElementQuest cell)
        {
            this.MouseExit();
        }

        #endregion

        /// <summary>
        /// Finished maps to its own key; InProgress and every other state use the in-progress key.
        /// </summary>
        private string GetStateLocalizationKey(ProgressState state)
        {
            switch (state)
            {
                case ProgressState.Finished:
                    return "QuestProgress.Finished";
                case ProgressState.InProgress:
                    return "QuestProgress.InProgress";
                default:
                    return "QuestProgress.InProgress";
            }
        }
    }
}
