/*
 * Fills the character profile screen with a scrollable list of charm cells, personality cards, a
 * title taken from the dominant personality and, optionally, attribute values. ResetMenu rebuilds
 * all of it in a fixed order. After that, Update runs the inherited table pass every frame, with
 * BringCellInView replacing the base expanding-cell scroll. Charm cells report selection through
 * events, which turn auto-scrolling on. Wheel input or DisableAutoScolling turn it off through the
 * shared SliderIsMoved flag. Each charm cell is added to the table and to the navigation
 * controller at the same time, so both lists keep the same order.
 */
using System.Linq;
using TMPro;
using yaga.code.game.scriptableobjects;
using yaga.code.game.ui;
using yaga.code.game.user_data;
using yaga.code.game.user_data.data;
using yaga.code.game.user_data.states;
using yaga.code.game.utils;

namespace yaga.code.game
{
    using behaviours;
    using UnityEngine;
    using UnityEngine.UI;

    public class ProfileMenuManager : TableViewManager
    {
        private const string UniqueName = "character_manager";

        [Header("Navigation Controllers")]
        public UINavigationController CharmsNavigationController;

        [Header("Table Cells")]
        public GameObject CharmTableCell;

        [Header("Attributes")]
        public CharacterScreenAttributeCard MindAttributeCard;
        public CharacterScreenAttributeCard BodyAttributeCard;
        public CharacterScreenAttributeCard FateAttributeCard;

        [Header("Personalities")]
        public CharacterScreenAttributeCard MainPersonalityCard;
        public CharacterScreenAttributeCard[] PersonalityCards;

        public TextMeshProUGUI TitleText;

        /// <summary>
        /// Measured in normalized scroll units per second of UI time and used by BringCellInView.
        /// At 3, a frame of 0.02 s moves the view by 0.06 of its range.
        /// </summary>
        public float AutoScrollSpeed = 3f;
        public float ScrollSpeed = 1f;

        public bool UsePlaceholderData = true;

        /// <summary>
        /// Rebuilds the screen from the current game's player. The navigation list and the selected
        /// cell are cleared first, so that no element from the previous build stays selectable
        /// while PopulateCharmsTable replaces the old cells.
        /// </summary>
        public void ResetMenu(PlayerController playerController = null)
        {
            this.CharmsNavigationController.UIElements.Clear();
            this.currentCell = null;

            this.InitializeTable();

            this.PopulateCharmsTable();

            this.UpdateIvanPersonalities();
            this.UpdateIvanTitle();

            // Starting with SliderIsMoved set keeps BringCellInView from scrolling until a cell is
            // selected.
            this.SliderIsMoved = true;

            // Uses Unity object truthiness, so a destroyed controller is skipped just like null,
            // and the attribute cards keep their previous text.
            if (playerController)
            {
                this.SetupPlayerStats(playerController);
            }
        }

        /// <summary>
        /// The table pass runs before wheel input. Wheel scrolling applied in this frame is
        /// therefore clamped and mirrored to the slider on the next frame.
        /// </summary>
        private void Update()
        {
            this.UpdateTableView();

            this.ScrollWheelUpdate();
        }

        /// <summary>
        /// Replaces the base sequence. BringCellInView follows the navigation controller's current
        /// element instead of the expanding cell, and the clamp runs after it, so an auto-scroll
        /// step is bounded in the same frame when the content overflows.
        /// </summary>
        protected override void UpdateTableView()
        {
            this.HideSliderIfNotEnoughContent();

            this.BringCellInView();

            this.ContainScroolViewInTableView();

            this.UpdateSliderPositionDependingOnContentSize();
        }

        public void SetupPlayerStats(PlayerController playerController)
        {
            var playerStats = playerController.GetComponent<CharacterStats>();
            // The "0.#" format keeps at most one decimal and drops a trailing zero: 12.34 becomes
            // "12.3" and 5.0 becomes "5".
            this.BodyAttributeCard.AttributeValue.text = playerStats[Stat.Body].ToString("0.#");
            this.MindAttributeCard.AttributeValue.text = playerStats[Stat.Mind].ToString("0.#");
            this.FateAttributeCard.AttributeValue.text = playerStats[Stat.Fate].ToString("0.#");
        }

        private void PopulateCharmsTable()
        {
            // Unity's Destroy is deferred until after the current update, so the old children
            // briefly sit beside the new cells.
            foreach (Transform child in this.TableRectTransform)
            {
                Destroy(child.gameObject);
            }

            this.cellList.Clear();

            var localPlayer = YagaGame.CurrentGame.Player;

            // Personal Charms
            string[] personalCharmIds = localPlayer.Charms.GetPersonalCharmIds().ToArray();
            foreach (string charmId in personalCharmIds)
            {
                PersonalCharmDefinition charm = Globals.Content.PersonalCharms.GetById(charmId);
                this.AddCharmToTable(charm);
            }

            // World Charms
            foreach (WorldCharmDefinition charm in YagaGame.CurrentGame.MapTransition.CharmsQueue)
            {
                this.AddCharmToTable(charm);
            }

            // Marks the table for a layout pass so the new cells get positioned before
            // BringCellInView reads their anchored positions.
            LayoutRebuilder.MarkLayoutForRebuild(this.TableRectTransform);
        }

        /// <summary>
        /// Skips null charms and charms flagged HideInUI, so the navigation list holds only visible
        /// cells. Each cell is wired to the selection handlers and parented with worldPositionStays
        /// false, so it keeps its prefab-local layout inside the table.
        /// </summary>
        private void AddCharmToTable(CharmDefinition charm)
        {
            if (charm == null)
                return;

            if (charm.HideInUI)
                return;

            GameObject charmCell = Instantiate(this.CharmTableCell);
            UINavigationElementCharm component = charmCell.GetComponent<UINavigationElementCharm>();
            component.CharmThumbnail.sprite = charm.Icon;
            component.DisplayedText.text = charm.GetDisplayName();
            component.DisplayedSecondaryText.text = charm.GetDescription();
            component.OnCellSelected += this.CellSelected;
            component.OnCellDeselected += this.CellDeselected;
            component.NavController = this.CharmsNavigationController;
            charmCell.transform.SetParent(this.TableRectTransform, false);
            component.LayoutGroupRect = this.TableRectTransform;
            this.CharmsNavigationController.UIElements.Add(component);
        }

        /// <summary>
        /// A null personality leaves the card untouched, including its active state. Otherwise the
        /// card is activated and shows the portrait, the name and the raw value.
        /// </summary>
        private void SetupRepCard(CharacterScreenAttributeCard card, PersonalityData reputation, int value)
        {
            if (reputation == null)
                return;

            card.gameObject.SetActive(true);

            card.Avatar.sprite = reputation.Portrait;
            card.TextValue.text = reputation.GetDisplayName();
            card.AttributeValue.text = value.ToString();
        }

        /// <summary>
        /// Fills PersonalityCards in sorted reputation order, one card per reputation. Reputations
        /// beyond the card count are skipped, and cards beyond the reputation count are not changed
        /// here. Example: with three cards and reputations A then B, where A is dominant, card 0 is
        /// hidden, the main card shows A, card 1 shows B and card 2 keeps its prior state.
        /// </summary>
        private void UpdateIvanPersonalities()
        {
            // Main
            var dominantPersonalityData = YagaGame.CurrentGame.Player.Reputation.GetDominantPersonalityData();

            var allReputations = YagaGame.CurrentGame.Player.Reputation.GetSortedReputations(true).ToList();

            // The main card stays hidden unless the dominant-personality match below shows it
            // again.
            this.MainPersonalityCard.gameObject.SetActive(false);

            for (int i = 0; i < allReputations.Count; i++)
            {
                if (i >= this.PersonalityCards.Length)
                    continue;

                ReputationEntry reputation = allReputations[i];
                CharacterScreenAttributeCard currentCard = this.PersonalityCards[i];

                PersonalityData personalityData = Globals.Content.PersonalityLibrary.GetById(reputation.Id);
                this.SetupRepCard(currentCard, personalityData, reputation.Value);

                // Only index 0 is checked, so a dominant personality that is not first in the
                // sorted list does not appear on the main card.
                if (i == 0 && dominantPersonalityData != null && dominantPersonalityData.id == reputation.Id)
                {
                    currentCard.gameObject.SetActive(false);
                    this.SetupRepCard(this.MainPersonalityCard, personalityData, reputation.Value);
                }
            }
        }

        private void UpdateIvanTitle()
        {
            Reputation rep = YagaGame.CurrentGame.Player.Reputation;
            PersonalityData dominantPersonality = rep.GetDominantPersonalityData();

            // When there is no dominant personality, the localized neutral title is shown.
            if (dominantPersonality != null)
            {
                this.TitleText.text = dominantPersonality.GetTitle();
            }
            else
            {
                this.TitleText.text = LocalizedStrings.GetString("personality_neutral.title");
            }
        }

        #region Scroll View Control

        /// <summary>
        /// Selecting a cell re-enables auto-scrolling and gives the table wheel focus; deselecting
        /// removes that focus.
        /// </summary>
        private void CellSelected(UINavigationElementCharm cell)
        {
            this.SliderIsMoved = false;
            this.currentCellRectTransform = cell.GetComponent<RectTransform>();
            this.MouseEnter();
        }

        private void CellDeselected(UINavigationElementCharm cell)
        {
            this.MouseExit();
        }

        /// <summary>
        /// Called every frame from UpdateTableView. It nudges the scroll position toward the
        /// navigation controller's current cell until the user scrolls by hand. Cell and viewport
        /// edges are fractions of the table height, clamped to 0..1. Example: with height 1000, a
        /// cell at y -400 with height 100 gives cellTop 0.4 and cellBottom 0.5. If offsetMax.y is
        /// 500, viewportTop is 0.5, so the position rises by 3 x 0.02 = 0.06 in that frame.
        /// </summary>
        public void BringCellInView()
        {
            if (this.CharmsNavigationController.UIElements.Count == 0)
                return;

            if (this.CharmsNavigationController.GetCurrentElement() && !this.SliderIsMoved)
            {
                this.currentCellRectTransform = this.CharmsNavigationController.GetCurrentElement().GetComponent<RectTransform>();

                var cellTop = Mathf.Clamp(Mathf.Abs(this.currentCellRectTransform.anchoredPosition.y) / this.TableRectTransform.rect.height, 0, 1);
                var cellBottom = Mathf.Clamp((Mathf.Abs(this.currentCellRectTransform.anchoredPosition.y) + this.currentCellRectTransform.rect.height) / this.TableRectTransform.rect.height, 0, 1);
                var viewportTop = Mathf.Clamp(Mathf.Abs(this.TableRectTransform.offsetMax.y) / Mathf.Abs(this.TableRectTransform.rect.height), 0, 1);
                var viewoportBottom = Mathf.Clamp((this.TableRectTransform.rect.height - Mathf.Abs(this.TableRectTransform.offsetMin.y)) / Mathf.Abs(this.TableRectTransform.rect.height), 0, 1);

                // Raising verticalNormalizedPosition moves toward the top of the content and
                // lowering it moves toward the bottom. The step repeats every frame until the cell
                // lies inside both edges.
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
        /// Sets the same flag that manual scrolling sets, which stops BringCellInView until another
        /// cell is selected.
        /// </summary>
        public void DisableAutoScolling()
        {
            this.SliderIsMoved = true;
        }

        #endregion
    }
}
