/*
 * Holds the world charms active for the current level and forwards every entity spawn to each of
 * them. Each update drains four persistent bus events under the charms_holder name: entity
 * spawned, charm added, gameplay start and level loaded. A level load arms a flag, so the next
 * gameplay start replaces the list with the map transition's charm queue. A chapter end clears the
 * list.
 */
using System.Collections.Generic;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.scriptableobjects;
using yaga.code.game.user_data.states;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    public class WorldCharmsSystem : YagaSystem
    {
        public List<WorldCharmDefinition> ActiveCharms;
        const string UniqueName = "charms_holder";
        /// <summary>
        /// Set by LevelLoaded and consumed by the next GameplayStart, so the queued charms are
        /// applied once per loaded level.
        /// </summary>
        bool AppleCharmsOnNextGameplayStart;


        YagaBusSystem.FrameEventCallback EntitySpawned_cb;
        YagaBusSystem.FrameEventCallback OnWorldCharmAdded_cb;
        YagaBusSystem.FrameEventCallback GameplayStart_cb;
        YagaBusSystem.FrameEventCallback LevelLoaded_cb;

        protected override void OnStart()
        {
            // Converting a method group creates a delegate, so the handlers are stored once here
            // and every update reuses the same instances.
            EntitySpawned_cb = EntitySpawned;
            OnWorldCharmAdded_cb = OnWorldCharmAdded;
            GameplayStart_cb = GameplayStart;
            LevelLoaded_cb = LevelLoaded;

            ActiveCharms = new List<WorldCharmDefinition>();
            YagaGame.Director.OnChapterEnd += OnChapterEnd;
            base.OnStart();
        }

        void AddCharm(WorldCharmDefinition newCharm)
        {
            ActiveCharms.Add(newCharm);
            newCharm.OnActivated();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            Globals.Instance.Events.ProcessPersistentEvents((uint)EventIDs.ENTITY_SPAWNED, UniqueName, EntitySpawned_cb);
            Globals.Instance.Events.ProcessPersistentEvents((uint)EventIDs.BUFF_ADDED_WORLD_CHARMS, UniqueName, OnWorldCharmAdded_cb);
            Globals.Instance.Events.ProcessPersistentEvents((uint)EventIDs.GAMEPLAY_START, UniqueName, GameplayStart_cb);
            Globals.Instance.Events.ProcessPersistentEvents((uint)EventIDs.LEVEL_LOADED, UniqueName, LevelLoaded_cb);
        }

        void LevelLoaded(YagaEventArgs eventArgs)
        {
            AppleCharmsOnNextGameplayStart = true;
        }
        void GameplayStart(YagaEventArgs eventArgs)
        {
            // A gameplay start with no level load before it leaves the current charms untouched.
            if (!AppleCharmsOnNextGameplayStart)
                return;

            AppleCharmsOnNextGameplayStart = false;
            // Clearing first means the new map's queued charms replace the earlier ones rather
            // than adding to them.
            ActiveCharms.Clear();
            MapTransition transition = YagaGame.CurrentGame.MapTransition;

            if (transition.CharmsQueue != null)
            {
                foreach (var charm in transition.CharmsQueue)
                {
                    // AddCharm activates the charm, and then a notification with its display name
                    // is shown at the first player's position.
                    AddCharm(charm);

                    //send notification
                    Globals.Instance.GameActions.ShowNotification(Globals.Instance.CurentGameState.Players[0].transform.position,
                        enums.NotificationType.CharmReceived, 0.0f, charm.GetDisplayName());
                }
            }
        }

        public void EntitySpawned(YagaEventArgs eventArgs)
        {
            // This relies on the bus delivering EntityRefEventArgs for ENTITY_SPAWNED.
            var eArgs = eventArgs as EntityRefEventArgs;
            foreach (var charm in ActiveCharms)
            {
                charm.OnEvent(BuffEvent.EntitySpawned, eArgs.entity);
            }
        }

        void OnWorldCharmAdded(YagaEventArgs eventArgs)
        {
            // Charms added this way join the current list and stay until the next queued
            // replacement or the chapter end.
            var eArgs = eventArgs as WorldCharmArgs;
            AddCharm(eArgs.worldCharm);
        }

        void OnChapterEnd()
        {
            ActiveCharms.Clear();
        }
    }
}
