using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.engine.ui
{
    /// <summary>
    /// Manages the health bars of various bosses in the game.
    /// </summary>
    class BossHealthUIManager : MonoBehaviour
    {
        /// <summary>
        /// Canvas object used to display the health bars.
        /// </summary>
        public Canvas Canvas;

        /// <summary>
        /// Root object for the health bars.
        /// </summary>
        public GameObject HealthBarRoot;

        /// <summary>
        /// Prefab used to instantiate health bars.
        /// </summary>
        public GameObject HealthBarPrefab;

        /// <summary>
        /// List of bosses and their respective health bars.
        /// </summary>
        private List<BossHealth> listOfBosses;

        /// <summary>
        /// Unique name used to identify the boss health UI manager.
        /// </summary>
        private const string UniqueName = "boss_health_ui_manager";
        /// <summary>
        /// Indicates whether the boss health bar is currently visible.
        /// </summary>
        private bool isBossHealthVisible;

        /// <summary>
        /// Indicates whether the Ivan UI is currently visible.
        /// </summary>
        private bool isIvanUIVisible;

        // Event callback methods
        private YagaBusSystem.FrameEventCallback OnShowBossUI_cb; // Called when the boss UI needs to be shown
        /// <summary>
        /// Each callback is built once in Start and reused on every frame's event processing.
        /// </summary>
        private YagaBusSystem.FrameEventCallback OnHideBossUI_cb; // Called when the boss UI needs to be hidden
        private YagaBusSystem.FrameEventCallback OnHideIvanUI_cb; // Called when the Ivan UI needs to be hidden
        private YagaBusSystem.FrameEventCallback OnShowIvanUI_cb; // Called when the Ivan UI needs to be shown
        private YagaBusSystem.FrameEventCallback OnEntityKilled_cb; // Called when an entity is killed

        #region Start/Update

        /// <summary>
        /// Called when the script instance is being loaded.
        /// </summary>
        private void Start()
        {
            // Initialize canvas settings
            Canvas.renderMode = RenderMode.WorldSpace;
            Canvas.worldCamera = Globals.Instance.UICamera;

            // Initialize list of bosses
            listOfBosses = new List<BossHealth>();

            // Initialize event callback methods
            OnShowBossUI_cb = new YagaBusSystem.FrameEventCallback(this.OnShowBossUI);
            OnHideBossUI_cb = new YagaBusSystem.FrameEventCallback(this.OnHideBossUI);
            OnHideIvanUI_cb = new YagaBusSystem.FrameEventCallback(this.OnHideIvanUI);
            OnShowIvanUI_cb = new YagaBusSystem.FrameEventCallback(this.OnShowIvanUI);
            OnEntityKilled_cb = new YagaBusSystem.FrameEventCallback(this.OnEntityKilled);
        }

        /// <summary>
        /// Updates the state of the boss health UI every frame.
        /// </summary>
        private void Update()
        {
            // Check if boss health bar and Ivan UI are visible
            bool shouldBeActive = isIvanUIVisible && isBossHealthVisible && !YagaGame.MetaData.Settings.IsUIHidden;
            // Bars show only while both the Ivan UI and the boss UI are flagged visible and UI is
            // not hidden.
            Canvas.gameObject.SetActive(shouldBeActive);

            // Process the persistent events related to boss health UI
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.ShowBossHealthBar, UniqueName, OnShowBossUI_cb);
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.HideBossHealthBar, UniqueName, OnHideBossUI_cb);
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.ShowIvanUI, UniqueName, OnShowIvanUI_cb);
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.HideIvanUI, UniqueName, OnHideIvanUI_cb);
            // Event 8 is the entity-killed event, used to shrink the bar of a dying boss.
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.EntityKilled, UniqueName, OnEntityKilled_cb);

            // Update health bars
            UpdateHealthBars();
        }

        private void UpdateHealthBars()
        {
            // Runs backwards because RemoveHealthBar takes entries out of the list.
            for (int i = listOfBosses.Count - 1; i >= 0; i--)
            {
                var bossHealth = listOfBosses[i];
                float healthRatio = bossHealth.CharStats.HealthRatio;

                bossHealth.HealthBar.fillAmount = healthRatio;

                // While health stays at 0 a new scale tween and remove callback are started every
                // frame until the bar is gone.
                if (healthRatio == 0)
                {
                    Tweener tweener = bossHealth.HealthBar.transform.parent.DOScale(Vector3.zero, .5f);
                    tweener.OnComplete(() => RemoveHealthBar(bossHealth));
                }
            }
        }
        #endregion Start/Update

        #region handle inputs

        /// <summary>
        /// Called when the "Show Ivan UI" event is received.
        /// </summary>
        /// <param name="eventArgs">Event arguments.</param>
        private void OnShowIvanUI(YagaEventArgs eventArgs)
        {
            isIvanUIVisible = true;
        }

        /// <summary>
        /// Called when the "Hide Ivan UI" event is received.
        /// </summary>
        /// <param name="eventArgs">Event arguments.</param>
        private void OnHideIvanUI(YagaEventArgs eventArgs)
        {
            isIvanUIVisible = false;
        }

        /// <summary>
        /// Called when the "Show Boss UI" event is received.
        /// </summary>
        /// <param name="eventArgs">Event arguments.</param>
        private void OnShowBossUI(YagaEventArgs eventArgs)
        {
            isBossHealthVisible = true;
            var args = eventArgs as ShowBossHealthBarEventArgs;
            // The args are cast with as and used directly, so this event must carry
            // ShowBossHealthBarEventArgs.
            AddHealthBar(args.CharStats, args.Entity);
        }

        /// <summary>
        /// Called when the "Hide Boss UI" event is received.
        /// </summary>
        /// <param name="eventArgs">Event arguments.</param>
        private void OnHideBossUI(YagaEventArgs eventArgs)
        {
            isBossHealthVisible = false;
            for (int i = listOfBosses.Count - 1; i >= 0; i--)
            {
                RemoveHealthBar(listOfBosses[i]);
            }
        }

        #endregion handle inputs

        #region Manage health bars

        /// <summary>
        /// Adds a new health bar for a boss.
        /// </summary>
        /// <param name="CharStats">The character stats of the boss.</param>
        /// <param name="Entity">The entity object associated with the boss.</param>
        private void AddHealthBar(CharacterStats CharStats, Entity Entity)
        {
            // Each bar starts at zero scale and grows to full size over half a second.
            var healthBar = GameObject.Instantiate(HealthBarPrefab, HealthBarRoot.transform);
            healthBar.transform.localScale = Vector3.zero;
            healthBar.transform.DOScale(new Vector3(1f, 1f, 1f), .5f);

            var boss = new BossHealth();
            boss.CharStats = CharStats;
            // The prefab must have a child named "health_bar_background" with an Image; its parent
            // is the whole bar.
            boss.HealthBar = healthBar.transform.Find("health_bar_background").GetComponent<Image>();
            boss.Entity = Entity;

            listOfBosses.Add(boss);
        }

        /// <summary>
        /// Removes the specified boss's health bar.
        /// </summary>
        /// <param name="bossHealth">The boss health object containing the health bar to be removed.</param>
        private void RemoveHealthBar(BossHealth bossHealth)
        {
            // Destroys the parent of the fill Image, the instantiated bar.
            Destroy(bossHealth.HealthBar.transform.parent.gameObject);

            listOfBosses.Remove(bossHealth);
        }

        #endregion Manage health bars

        #region Event handlers

        /// <summary>
        /// Called when an entity is killed.
        /// </summary>
        /// <param name="eventArgs">The event arguments.</param>
        private void OnEntityKilled(YagaEventArgs eventArgs)
        {
            var args = eventArgs as EntityKilledEventArgs;

            for (int i = listOfBosses.Count - 1; i >= 0; i--)
            {
                var bossHealth = listOfBosses[i];
                // Every bar tied to the killed entity shrinks over half a second, then is removed.
                if (bossHealth.Entity == args.Entity)
                {
                    Tweener tweener = bossHealth.HealthBar.transform.parent.DOScale(Vector3.zero, .5f);
                    tweener.OnComplete(() => RemoveHealthBar(bossHealth));
                }
            }
        }
        #endregion Event handlers
    }
}
