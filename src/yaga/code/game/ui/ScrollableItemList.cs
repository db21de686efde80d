/*
 * Shows a horizontal row of selectable slots in a ScrollRect and moves the selection with a
 * player's MenuLeft and MenuRight buttons. CreateAllItems resets the selection and destroys the
 * old slots. It then lays out one slot per entry from ItemTemplate, plus empty filler slots up to
 * NumberOfVisibleItems, marks the selected slot and snaps the scroll position to it. Each update
 * after that reads input, clamps the index while repainting slot backgrounds, raises
 * OnSelectionChanged and eases the scroll towards the selected slot. The items and item_refs lists
 * run in parallel, one entry per real slot.
 */
using DG.Tweening;
using Rewired;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.enums;
using yaga.code.game.utils;
using yaga.code.game.music;

namespace yaga.code.game.ui
{
    class ScrollableItemList : YagaBehaviour
    {
        public int NumberOfVisibleItems;
        public GameObject ItemTemplate;
        public Sprite BackgroundSelectedSlot;
        public Sprite BackgroundUnselectedSlot;
        public GameObject ScrollViewContent;
        private ScrollRect scrollRect;

        /// <summary>
        /// Raised after every input step and every rebuild, even when a press at either end was
        /// clamped back to the same index.
        /// </summary>
        public event SelectionChanged OnSelectionChanged;
        public delegate void SelectionChanged();

        public delegate void CustomizeItem(GameObject template, ScrollableListItem item);
        private float scrollTargetH = 0;
        int selectedIndex = 0;

        public int SelectedIndex
        {
            get { return selectedIndex; }
        }

        public GameObject SelectedItem
        {
            get
            {
                if (items.Count == 0 || selectedIndex >= items.Count)
                {
                    return null;
                }
                return items[selectedIndex];
            }
        }

        public object SelectedItemRef
        {
            get
            {
                if (item_refs.Count == 0 || selectedIndex >= item_refs.Count)
                {
                    return null;
                }
                // item_refs matches items index for index, so the same index gives the selected
                // slot's Ref; lists built from plain strings hold null here.
                return item_refs[selectedIndex];
            }
        }
        public int NrItems { get { return items.Count; } }

        public struct ScrollableListItem
        {
            public string Name;
            public object Ref;
        }

        List<GameObject> items;
        List<object> item_refs;

        /// <summary>
        /// Both lists are created only here, so this must run before any CreateAllItems call; the
        /// ScrollRect comes from this same GameObject.
        /// </summary>
        public override void GetReferences()
        {
            base.GetReferences();
            items = new List<GameObject>();
            item_refs = new List<object>();
            scrollRect = GetComponent<ScrollRect>();
        }

        PlayerController playerController;
        /// <summary>
        /// Each string becomes an item with a null Ref, so SelectedItemRef is null for lists built
        /// this way.
        /// </summary>
        public void CreateAllItems(PlayerController controller, IEnumerable<string> itemsData, CustomizeItem customizeItemDel = null)
        {
            List<ScrollableListItem> converted = new List<ScrollableListItem>();
            foreach (string item in itemsData)
            {
                converted.Add(new ScrollableListItem() { Name = item, Ref = null });
            }

            CreateAllItems(controller, converted, customizeItemDel);
        }

        /// <summary>
        /// Reset runs first so the new list opens on index 0, and UpdateScrollRect(false) jumps
        /// straight to the start instead of easing from the old position. Storing the controller
        /// here is also what switches on input handling in OnUpdate.
        /// </summary>
        public void CreateAllItems(PlayerController controller, List<ScrollableListItem> itemsData, CustomizeItem customizeItemDel = null)
        {
            this.playerController = controller;
            this.Reset();
            CreateAllItems(itemsData, customizeItemDel);
            UpdateSelectionBackground();
            UpdateScrollRect(false);
        }




        public override void Reset()
        {
            scrollTargetH = 0;
            selectedIndex = 0;
        }


        public override void Initialize()
        {
            base.Initialize();
            UpdateAllSelectionIndicators(true);
        }


        public override void OnUpdate()
        {
            base.OnUpdate();
            // No input is read while a controller disconnect is in progress, or before
            // CreateAllItems has supplied a controller.
            if (UIControllerDisconnect.disconnectInProgress)
            {
                return;
            }

            if(this.playerController != null)
            {
                HandleUserInput();
            }
        }


        private void HandleUserInput()
        {
            Player player = this.playerController.PlayerInput;
            // A press can leave the index outside the list for a moment;
            // UpdateAllSelectionIndicators clamps it at once. Pressing both buttons in one frame
            // moves left, then right, and ends where it started.
            if (player.GetButtonDown("MenuLeft"))
            {
                YagaEventsHelper.PostUISoundEvent(UISfx.MenuMove );
                selectedIndex -= 1;
                UpdateAllSelectionIndicators(true);
            }
            if (player.GetButtonDown("MenuRight"))
            {
                YagaEventsHelper.PostUISoundEvent(UISfx.MenuMove);
                selectedIndex += 1;
                UpdateAllSelectionIndicators(true);
            }
            // Runs every frame, not only after a press, so the easing keeps moving over the
            // following frames.
            UpdateScrollRect(true);
        }


        private void UpdateAllSelectionIndicators(bool animated = true)
        {
            UpdateSelectionBackground();
            if (OnSelectionChanged != null)
            {
                OnSelectionChanged();
            }
        }


        void UpdateSelectionBackground()
        {
            if (items.Count == 0)
            {
                return;
            }

            // Pulls an out-of-range index back: with five items, -1 becomes 0 and 5 becomes 4. On
            // an empty list the index is left unchanged.
            selectedIndex = Mathf.Clamp(selectedIndex, 0, items.Count - 1);

            // Only real items are repainted; filler slots keep the unselected sprite that
            // SpawnItem gave them.
            for (int i = 0; i < items.Count; i++)
            {
                Transform bg = items[i].transform.Find("background");
                Image img = bg.GetComponent<Image>();

                if (i == selectedIndex)
                {
                    img.sprite = BackgroundSelectedSlot;
                }
                else
                {
                    img.sprite = BackgroundUnselectedSlot;
                }
            }
        }

        private void UpdateScrollRect(bool animated = true)
        {
            // Maps the index to 0..1, e.g. index 2 of 5 items gives 0.5. A single item or an
            // empty list gives 0.
            scrollTargetH = items.Count > 1 ? (float)selectedIndex / (float)(items.Count - 1) : 0f;

            // Covers a fixed share of the remaining distance each frame. With 0.02 s of UI time
            // the speed is 0.2, so a move from 0 to 1 reaches 0.2, then 0.36, and so on. A frame
            // longer than 0.1 s gives a speed above 1, which Mathf.Lerp clamps to the target.
            float speed = YagaTime.GetElapsedUITime() * 10f;
            float start = scrollRect.horizontalNormalizedPosition;
            if (animated)
            {
                scrollRect.horizontalNormalizedPosition = Mathf.Lerp(start, scrollTargetH, speed);
            }
            else
            {
                scrollRect.horizontalNormalizedPosition = scrollTargetH;
            }
        }

        #region Create   

        private void CreateAllItems(List<ScrollableListItem> itemsData, CustomizeItem customizeItemDel = null)
        {
            // Both lists are cleared and every child of the content is destroyed, so the new row
            // starts empty.
            items.Clear();
            item_refs.Clear();

            foreach (Transform n in ScrollViewContent.transform)
            { //destroy all previous instances
                GameObject.Destroy(n.gameObject);
            }

            RectTransform rt = ItemTemplate.transform as RectTransform; //item template sizes
            RectTransform scrollViewContent = ScrollViewContent.transform as RectTransform;
            RectTransform scrollViewSize = transform as RectTransform;

            // This spacing fits exactly NumberOfVisibleItems slots across the view. For example, a
            // 1000-wide view, a 200-wide template and 4 visible slots give (1000 - 800) / 3 ≈
            // 66.7.
            float xSpacing = (scrollViewSize.rect.width - NumberOfVisibleItems * rt.rect.width) / (NumberOfVisibleItems - 1); //display

            // The content is never shorter than the visible count. With 6 items and the numbers
            // above, contentSize is 6 * 200 + 5 * 66.7 ≈ 1533, and the content is sized and placed
            // by its excess over the view, about 533.
            int nrItems = itemsData.Count > NumberOfVisibleItems ? itemsData.Count : NumberOfVisibleItems;
            float contentSize = nrItems * rt.rect.width + (nrItems - 1) * xSpacing;
            scrollViewContent.sizeDelta = new Vector2(contentSize - scrollViewSize.rect.width, 0);
            scrollViewContent.localPosition = new Vector2(contentSize - scrollViewSize.rect.width, 0);

            // The first slot's centre sits half a slot in from the content's left end, about -667
            // in that example. Each later slot is one width plus one spacing further right.
            float xPos = -contentSize / 2 + rt.rect.width / 2;
            for (int i = 0; i < itemsData.Count; i++)
            {
                GameObject item = CreateItem(xPos);
                if (customizeItemDel != null)
                {
                    customizeItemDel(item, itemsData[i]);
                }
                items.Add(item);

                item_refs.Add(itemsData[i].Ref);

                xPos = xPos + rt.rect.width + xSpacing;
            }

            // Filler slots pad a short list to NumberOfVisibleItems with the same spacing. They
            // are not added to items, so they can never be selected.
            if (itemsData.Count < NumberOfVisibleItems)
            {
                int nrEmptyItems = NumberOfVisibleItems - itemsData.Count;
                for (int i = 0; i < nrEmptyItems; i++)
                {
                    CreateEmptyItemSlot(xPos);
                    xPos = xPos + rt.rect.width + xSpacing;
                }
            }

            // Clamps the reset index, paints the selected background and raises OnSelectionChanged
            // for the new list.
            UpdateAllSelectionIndicators(true);

        }

        /// <summary>
        /// Empty slots hide their "foreground" child, so the template must have one.
        /// </summary>
        private void CreateEmptyItemSlot(float xPos)
        {
            GameObject gameObject = SpawnItem(xPos);
            Transform foreground = gameObject.transform.Find("foreground");
            foreground.gameObject.SetActive(false);
        }

        private GameObject CreateItem(float xPos)
        {
            GameObject gameObject = SpawnItem(xPos);
            return gameObject;
        }

        /// <summary>
        /// The slot is parented without keeping its world position, so xPos is a position inside
        /// the content, and it takes the content's local z. Each slot starts with the unselected
        /// sprite on its "background" child, which UpdateSelectionBackground also expects.
        /// </summary>
        private GameObject SpawnItem(float xPos)
        {
            GameObject gameObject = ItemTemplate.Spawn();
            gameObject.transform.SetParent(ScrollViewContent.transform, false);
            gameObject.transform.localPosition = new Vector3(xPos, 0, ScrollViewContent.transform.localPosition.z);

            Transform background = gameObject.transform.Find("background");
            Image img = background.GetComponent<Image>();
            img.sprite = BackgroundUnselectedSlot;

            return gameObject;
        }
        #endregion

    }
}
