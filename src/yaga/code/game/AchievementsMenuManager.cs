/*
 * Runs the achievements screen. When the menu is added it shows the close prompt, destroys the old
 * rows and builds one cell per achievement. The cells are sorted so unlocked achievements come
 * first, then locked visible ones, then locked hidden ones, each group in name order, with null
 * entries last. While the menu is visible, holding MenuUp or MenuDown on the player's controller
 * scrolls the list.
 */
using Ralleno.Framework20;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine;
using yaga.code.engine.ui.menus;
using yaga.code.game.ui;
using yaga.code.game.utils;

namespace yaga.code.game
{
    public class AchievementsMenuManager : YagaShowHideScreenManager
    {
        [Header("References")]
        public ScrollRect scrollRect;                    //Scrollrect on popup
        public RectTransform scrollContentRect;
        public ControllerAwarePrompt ClosePrompt;

        [Header("Templates")]
        public GameObject CellTemplate;

        [Header("Data")]
        public List<AchievementData> Achievements;

        /// <summary>
        /// Change in normalized scroll position per second; 0.2 scrolls the whole list in 5
        /// seconds.
        /// </summary>
        public float scrollSpeed = 0.2f;



        public void OnCloseClicked()
        {
            CloseMenu();
        }

        protected override void OnMenuAdded(YagaEventArgs eventArgs)
        {
            base.OnMenuAdded(eventArgs);

            UpdatePrompts(new GameObject[] { ClosePrompt.gameObject });

            PopulateAchivementsPanel();
        }

        void AddEntry(AchievementData achievement)
        {
            // Null entries get no row; the sort puts them at the end.
            if (achievement == null)
            {
                return; 
            }

            GameObject instance = Instantiate(CellTemplate);
            UIAchievementCell achievementElement = instance.GetComponent<UIAchievementCell>();
            if (achievementElement == null)
            {
                return;
            }

            string achievementString = achievement.AchievementName;
            bool isUnlocked = YagaGame.CurrentGame.Achievements.AchievementWasAwarded(achievementString);
            bool isHidden = achievement.Hidden;
            // Each cell gets the unlock state from the current game's awarded achievements,
            // together with the entry's own hidden flag and image.
            achievementElement.SetAchievementData(achievementString, isHidden, isUnlocked, achievement.AchievementImage);

            instance.transform.SetParent(scrollContentRect, false);
        }

        static Comparison<AchievementData> CompareAchievements = delegate (AchievementData a, AchievementData b)
        {
            // Returns negative when a comes first. A null entry sorts after any non-null entry,
            // and two nulls are equal.
            if (a == null)
            {
                return b == null ? 0 : 1;
            }

            if (b == null)
            {
                return -1;
            }

            bool isUnlocked_a = YagaGame.CurrentGame.Achievements.AchievementWasAwarded(a.AchievementName);
            bool isUnlocked_b = YagaGame.CurrentGame.Achievements.AchievementWasAwarded(b.AchievementName);

            // Unlocked entries come before locked ones. Example: unlocked "Zeta" comes before
            // locked "Alpha".
            if (isUnlocked_a)
            {
                if (isUnlocked_b)
                {
                    return a.AchievementName.CompareTo(b.AchievementName);
                }
                return -1;
            }
            else if (isUnlocked_b)
            {
                return 1;
            }

            // Handle hidden vs non hidden
            if (a.Hidden)
            {
                return b.Hidden ? a.AchievementName.CompareTo(b.AchievementName) : 1;
            }
            else if(b.Hidden)
            {
                return -1;
            }

            return a.AchievementName.CompareTo(b.AchievementName);
        };
        
        void PopulateAchivementsPanel()
        {
            //Clear existing rows
            foreach (Transform child in scrollContentRect)
            {
                // Unity's Destroy removes the old rows only at the end of the frame, after the new
                // ones have been added.
                GameObject.Destroy(child.gameObject);
            }

            List<AchievementData> achievements = Achievements;
            // Sorts the serialized Achievements list itself, so its order changes each time the
            // panel is filled.
            achievements.Sort(CompareAchievements);
            foreach (AchievementData achievement in achievements)
            {
                AddEntry(achievement);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (!isVisible)
            {
                return;
            }

            if (UIControllerDisconnect.disconnectInProgress || playerController == null)
            {
                return;
            }

            if (playerController.PlayerInput.GetButton("MenuUp"))
            {
                // A higher normalized vertical position is nearer the top, so MenuUp adds and
                // MenuDown subtracts.
                scrollRect.verticalNormalizedPosition += scrollSpeed * Time.deltaTime;
            }

            if (playerController.PlayerInput.GetButton("MenuDown"))
            {
                scrollRect.verticalNormalizedPosition -= scrollSpeed * Time.deltaTime;
            }
        }
    }
}
