/*
 * Builds a radial selection wheel from spawned UI entries split into pages, and turns a stick
 * direction or accumulated mouse motion into an angle that selects the entry whose sector holds
 * it. CreateItems must run first: it pads the item count to whole pages, places each entry on a
 * circle, records its sector bounds, fills WheelPage lists, then shows page 0. IncreasePage cycles
 * pages with wraparound so only the active page's entries are visible. WheelEntry plays the
 * highlight tweens and sound, and reports whether a selection actually changed; that result
 * decides whether OnSelectionChanged fires.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using yaga.code.game.enums;
using yaga.code.game.utils;

namespace yaga.code.game.UI
{
    internal class UIWheel<T> where T : class
    {
        /// <summary>
        /// Called once per spawned entry with its item, or with null for a padding slot that fills
        /// out the last page.
        /// </summary>
        public delegate void CustomizeItem(GameObject template, T item);

        /// <summary>
        /// Receives the newly selected entry's data, which is null when the entry is an empty
        /// padding slot.
        /// </summary>
        public delegate void SelectionChanged(T item = null);

        private int maxItemsPerPage;

        private float distanceFromCenter;

        private GameObject parent;

        private List<WheelPage<T>> pages;

        private WheelPage<T> activePage;

        /// <summary>
        /// Holds -1 until the first SetActivePage, so activating page 0 is not skipped as "already
        /// active".
        /// </summary>
        private int currentPageNr;

        private WheelEntry<T> selectedItem;

        public event SelectionChanged OnSelectionChanged;

        /// <summary>
        /// The definitions exactly as passed to CreateItems, without the padding slots.
        /// </summary>
        public T[] Items;

        public float DistanceFromCenter
        {
            get { return distanceFromCenter; }
        }

        public WheelEntry<T> SelectedItem
        {
            get { return selectedItem; }
        }

        public int CurrentPage
        {
            get { return currentPageNr; }
        }

        public int PageCount
        {
            get { return pages.Count; }
        }

        /// <summary>
        /// When equippedId is non-null, each real entry's "equipped" child is shown only on the
        /// entry whose item equals it.
        /// </summary>
        public void CreateItems(GameObject parent, GameObject template,
            CustomizeItem customizeItem, float startAngle, float distanceFromCenter, int maxItemsPerPage,
            T equippedId,
            params T[] itemDefs)
        {
            this.distanceFromCenter = distanceFromCenter;

            currentPageNr = -1;

            this.parent = parent;
            pages = new List<WheelPage<T>>();

            this.maxItemsPerPage = maxItemsPerPage;
            selectedItem = null;

            Items = itemDefs;

            // round up item count to fit page
            int itemCount = itemDefs.Length / maxItemsPerPage * maxItemsPerPage;
            // Example with 7 items and 4 per page: 7 / 4 * 4 = 4, and the remainder 3 adds another
            // 4, giving 8 slots over two pages, one of them empty.
            if (itemDefs.Length % maxItemsPerPage != 0)
            {
                itemCount += maxItemsPerPage;
            }

            // An empty item list would give 0 slots; this keeps at least one full page of empty
            // entries so page 0 always exists.
            itemCount = Mathf.Max(itemCount, maxItemsPerPage);

            // Each slot gets an equal slice of the circle, for example 45 degrees when there are 8
            // per page.
            float deltaAngle = 360.0f / maxItemsPerPage;

            for (int i = 0; i < itemCount; i++)
            {
                // The modulo makes every page reuse the same slot positions, so item 9 with 8 per
                // page sits where item 1 does. Its sector spans half a slice on either side of
                // that angle.
                float itemBaseAngle = startAngle + i % maxItemsPerPage * deltaAngle;
                float startAngle1 = itemBaseAngle - deltaAngle / 2.0f;
                float startAngle2 = itemBaseAngle + deltaAngle / 2.0f;

                var spawnedItem = template.Spawn();
                YagaMath.RotateAndPlaceOnCircle(spawnedItem, itemBaseAngle, 90, distanceFromCenter);
                customizeItem(spawnedItem, i >= itemDefs.Length ? null : itemDefs[i]);

                // Bounds are shifted by 90 degrees, and values above 180 wrap down by 360. Example
                // with 8 per page and base angle 90: the bounds 67.5 and 112.5 become 157.5 and
                // 202.5, and 202.5 wraps to -157.5.
                startAngle1 += 90;
                startAngle2 += 90;

                while (startAngle1 > 180)
                {
                    startAngle1 -= 360;
                }

                while (startAngle2 > 180)
                {
                    startAngle2 -= 360;
                }

                // Passing false keeps the local placement set on the circle rather than the world
                // position.
                spawnedItem.transform.SetParent(parent.transform, false);

                T entryData = i >= itemDefs.Length ? null : itemDefs[i];
                // Padding slots and wheels with nothing equipped leave the "equipped" marker as
                // the template had it.
                if (i < itemDefs.Length && equippedId != null)
                {
                    Transform equippedTransform = spawnedItem.transform.Find("equipped");
                    equippedTransform.gameObject.SetActive(equippedId.Equals(entryData));
                }

                // Every maxItemsPerPage entries opens a new page, in spawn order.
                AddItemToPage(spawnedItem, entryData, startAngle1, startAngle2);
            }

            // Because currentPageNr is -1 here, this always shows page 0 and hides nothing.
            SetActivePage(0);
        }

        /// <summary>
        /// Stepping past either end wraps around, for example page 0 with -1 goes to the last page.
        /// This is not a modulo: any result beyond the last page becomes 0, so +5 from page 0 with
        /// 3 pages also lands on 0.
        /// </summary>
        public void IncreasePage(int amount)
        {
            int newPage = currentPageNr + amount;

            if (newPage < 0)
            {
                newPage = pages.Count - 1;
            }

            if (newPage >= pages.Count)
            {
                newPage = 0;
            }

            SetActivePage(newPage);
        }

        /// <summary>
        /// Does nothing if the page is already active. Otherwise it hides the previous page's
        /// entries before showing the new page's.
        /// </summary>
        private void SetActivePage(int pageNr)
        {
            if (currentPageNr == pageNr)
            {
                return;
            }

            // disable previous page if exists
            if (activePage != null)
            {
                foreach (var i in activePage.Items)
                {
                    i.EnableEntry(false);
                }
            }

            activePage = pages[pageNr];
            currentPageNr = pageNr;

            foreach (var i in activePage.Items)
            {
                i.EnableEntry(true);
            }
        }

        /// <summary>
        /// Clears every subscriber and recycles every child under parent. Pages and selection are
        /// not reset here; CreateItems rebuilds them.
        /// </summary>
        public void DestroyAllItems()
        {
            OnSelectionChanged = null;
            foreach (Transform child in parent.transform)
            {
                child.Recycle();
            }
        }

        /// <summary>
        /// Appends to the last page, opening a new page when none exists or the last one is full.
        /// </summary>
        private void AddItemToPage(GameObject spawnedItem, T itemDef, float startAngle, float endAngle)
        {
            if (pages.Count == 0)
            {
                pages.Add(new WheelPage<T>());
            }

            if (pages[pages.Count - 1].Count >= maxItemsPerPage)
            {
                pages.Add(new WheelPage<T>());
            }

            pages[pages.Count - 1].AddItem(spawnedItem, itemDef, startAngle, endAngle);
        }

        /// <summary>
        /// The angle is in degrees within -180 to 180; for example (0, 1) gives 90. A zero vector
        /// gives angle 0. The result is never null, despite the nullable return type.
        /// </summary>
        public float? HandleInput(Vector2 inputDir)
        {
            inputDir = inputDir.normalized;
            float angle = Mathf.Atan2(inputDir.y, inputDir.x) * Mathf.Rad2Deg;

            // Every entry of the active page is checked. An entry whose sector holds the angle is
            // selected and the others are unselected; if two sectors touch the angle at a shared
            // bound, selectedItem ends on the later one.
            foreach (var i in activePage.Items)
            {
                if (i.ContainsAngle(angle))
                {
                    SelectEntry(i);
                }
                else
                {
                    UnselectEntry(i);
                }
            }

            return angle;
        }

        private Vector3 totalMouseDeltas;
        private Vector3 previousMousePos;

        /// <summary>
        /// Treats the summed mouse deltas as a virtual stick whose length is capped at the wheel
        /// radius. Returns null on the first sample and on frames with too little movement.
        /// </summary>
        public float? HandleMouseMovement()
        {
            Vector3 mousePos = Input.mousePosition;
            // A zero vector marks "no previous sample", so a mouse sitting exactly at the screen
            // origin is also treated as unsampled.
            if (previousMousePos == default(Vector3))
            {
                previousMousePos = mousePos;
                return null;
            }

            Vector3 delta = mousePos - previousMousePos;
            // A squared length of 0.1 is about 0.32 pixels. previousMousePos is not updated on
            // these frames, so slow drift keeps adding up against the old sample until it passes
            // the threshold.
            if (delta.sqrMagnitude < 0.1f)
            {
                // too low mouse movement
                // ignore input this frame
                return null;
            }

            totalMouseDeltas += delta;
            // Capping the length keeps the direction but limits how much history builds up.
            // Reversing direction therefore swings the angle after at most about one radius of
            // movement.
            totalMouseDeltas = Vector2.ClampMagnitude(totalMouseDeltas, distanceFromCenter);

            float angle = Mathf.Atan2(totalMouseDeltas.y, totalMouseDeltas.x) * Mathf.Rad2Deg;

            foreach (var i in activePage.Items)
            {
                if (i.ContainsAngle(angle))
                {
                    SelectEntry(i);
                }
                else
                {
                    UnselectEntry(i);
                }
            }

            previousMousePos = mousePos;
            return angle;
        }

        /// <summary>
        /// selectedItem is updated even when OnSelected returns false because the entry was already
        /// selected. The event fires only on a real change of selection.
        /// </summary>
        private void SelectEntry(WheelEntry<T> item)
        {
            selectedItem = item;

            // only call OnSelectionChanged when the item was successfully selected
            bool selectionSuccessful = selectedItem.OnSelected();
            if (selectionSuccessful && OnSelectionChanged != null)
            {
                OnSelectionChanged(item.Data);
            }
        }

        /// <summary>
        /// Searches every page, not just the active one, and updates every entry whose data equals
        /// entryData. Padding entries with null data are skipped.
        /// </summary>
        public void SetEntryInteractable(T entryData, bool interactable)
        {
            foreach (var page in pages)
            {
                foreach (var entry in page.Items)
                {
                    var itemDef = entry.Data;
                    if (itemDef != null && itemDef.Equals(entryData))
                    {
                        entry.SetInteractable(interactable);
                    }
                }
            }
        }

        private void UnselectEntry(WheelEntry<T> item)
        {
            item.OnUnselected();
        }
    }

    /// <summary>
    /// Ordered list of the entries that share one page of the wheel.
    /// </summary>
    internal class WheelPage<T> where T : class
    {
        private List<WheelEntry<T>> items;

        public WheelPage()
        {
            items = new List<WheelEntry<T>>();
        }

        public int Count
        {
            get { return items.Count; }
        }

        public List<WheelEntry<T>> Items
        {
            get { return items; }
        }

        public void AddItem(GameObject spawnedItem, T itemDef, float startAngle, float endAngle)
        {
            items.Add(new WheelEntry<T>(spawnedItem, itemDef, startAngle, endAngle));
        }
    }

    /// <summary>
    /// Wraps one spawned entry together with its sector bounds. It caches the foreground's local y
    /// and x scale so that highlight offsets are applied from the rest pose instead of piling up.
    /// </summary>
    internal class WheelEntry<T> where T : class
    {
        private GameObject spawnedItem;
        private T itemDef;
        private float startAngle;
        private float endAngle;
        private bool selected;

        private Transform foreground;
        private Transform foregroundBackground;
        private float cachedForegroundPosY;
        private float cachedForegroundScaleX;
        private bool interactable;

        /// <summary>
        /// The template needs a "foreground" child, because its pose is read here.
        /// "foreground_background" may be missing. The entry starts hidden until its page is
        /// activated.
        /// </summary>
        public WheelEntry(GameObject spawnedItem, T itemDef, float startAngle, float endAngle)
        {
            interactable = true;
            this.spawnedItem = spawnedItem;
            this.itemDef = itemDef;
            this.startAngle = startAngle;
            this.endAngle = endAngle;
            selected = false;

            EnableEntry(false);

            foreground = spawnedItem.transform.Find("foreground");
            foregroundBackground = spawnedItem.transform.Find("foreground_background");
            cachedForegroundPosY = foreground.localPosition.y;
            cachedForegroundScaleX = foreground.localScale.x;
        }

        public T Data
        {
            get { return itemDef; }
        }

        public Quaternion Rotation
        {
            get { return spawnedItem.transform.localRotation; }
        }

        public bool Interactable => interactable;

        /// <summary>
        /// Both bounds are moved up by 1 degree. When start exceeds end, the sector crosses the
        /// ±180 seam; for example start 157.5 and end -157.5 accept angles from 158.5 to 180 or
        /// from -180 to -156.5.
        /// </summary>
        public bool ContainsAngle(float angle)
        {
            float min = startAngle + 1.0f;
            float max = endAngle + 1.0f;
            if (startAngle <= endAngle)
            {
                return angle >= min && angle <= max;
            }

            // endAngle turned around so it checks two ranges
            return (angle >= min && angle <= 180.0f) ||
                   (angle >= -180.0f && angle <= max);
        }

        /// <summary>
        /// Returns false when already selected, so holding the same direction across frames does
        /// not re-fire selection. An empty or non-interactable entry is still marked selected and
        /// returns true, but without highlight or sound.
        /// </summary>
        public bool OnSelected()
        {
            if (selected)
            {
                // already selected
                return false;
            }

            selected = true;

            // don't play move sound if item not specified
            if (itemDef == null || !interactable)
            {
                return true;
            }

            EnableActiveFrame(true);
            ModifyForeground(0.2f, 30.0f);

            YagaEventsHelper.PostUISoundEvent(UISfx.MenuMove);

            return true;
        }

        /// <summary>
        /// For an empty or locked entry this only tweens back to the rest pose it already has, and
        /// hides a frame that was never shown.
        /// </summary>
        public void OnUnselected()
        {
            if (!selected)
            {
                return;
            }

            selected = false;

            ModifyForeground(0, 0);
            EnableActiveFrame(false);
        }

        /// <summary>
        /// Tweens over 0.2 seconds. DOScale sets all axes to the cached x scale plus the offset, so
        /// x scale 1 becomes a uniform 1.2 when highlighted.
        /// </summary>
        void ModifyForeground(float scaleOffset, float posOffsetY)
        {
            float newPos = cachedForegroundPosY + posOffsetY;
            float newScale = cachedForegroundScaleX + scaleOffset;

            foreground.DOLocalMoveY(newPos, 0.2f);
            foreground.DOScale(newScale, 0.2f);

            if (foregroundBackground)
            {
                foregroundBackground.DOLocalMoveY(newPos, 0.2f);
                foregroundBackground.DOScale(newScale, 0.2f);
            }
        }

        /// <summary>
        /// Looks up the "active_frame" child on every call, so the template must have one.
        /// </summary>
        void EnableActiveFrame(bool enabled)
        {
            GameObject activeFrame = spawnedItem.transform.Find("active_frame").gameObject;
            activeFrame.SetActive(enabled);
        }

        public void EnableEntry(bool enabled)
        {
            spawnedItem.SetActive(enabled);
        }

        /// <summary>
        /// Expects a "disabled" child under foreground and a "background_disabled" child under the
        /// root; both are shown only while the entry is not interactable.
        /// </summary>
        public void SetInteractable(bool interactable)
        {
            this.interactable = interactable;
            Transform lockTransform = foreground.Find("disabled");
            lockTransform.gameObject.SetActive(!this.interactable);

            Transform disabledBackgroundTransform = spawnedItem.transform.Find("background_disabled");
            disabledBackgroundTransform.gameObject.SetActive(!this.interactable);
        }
    }
}
