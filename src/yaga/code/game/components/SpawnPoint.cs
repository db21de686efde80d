/*
 * Configures the spawned entity and the scene when this spawn point receives a SpawnPointActivated
 * self event carrying that entity. It sets the entity's hand visuals and its magic and tool
 * permissions. While Globals exists, it posts persistent minimap, UI and weather events,
 * optionally restores willpower and sets god mode, applies the bad-luck setting and picks a camera
 * LUT. Facing and the opening animation are applied by a coroutine at the end of the frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.components
{
    class SpawnPoint : YagaBehaviour
    {
        [Strings.YagaPropertyAttribute(typeof(Strings.SpawnPoints), "Values")] public string Name;
        public Vector2 EntityFacing;
        public bool StartIvanSleeping = false;
        public bool ShowIvanOldHand = false;
        public bool RestoreWillpower = false;
        public bool SetGodMode = false;
        public Texture cameraLUTOverride = null;

        public bool OverrideWeather = false;
        public WeatherConditions weatherConditionOVerride;

        public string OverridePresenceId = null;

        public YagaCameraRegion cameraBoundsOnSpawn = null;
        
        
        [Header("Restrictions")]
        public bool BlockMagicUsage = false;
        public bool BlockToolsUsage = false;

        public bool ShowMinimap = true;

        public bool ShowIvanUIGameplayElements = true;

        public bool UpdateBadLuckFromBlessings = true;

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == YagaEvents.SpawnPointActivated)
            {
                OnSpawnPointActivated(eventArgs);
            }
        }

        private void OnSpawnPointActivated(YagaEventArgs eventArgs)
        {
            // The arguments must be EntityRefEventArgs; the entity they carry is the one placed at
            // this point.
            var spawnArgs = eventArgs as EntityRefEventArgs;
            Entity ivan = spawnArgs.entity;
            StartCoroutine(DelayFacing(ivan, EntityFacing));
            
            IvanVisuals ivanVisuals = ivan.GetComponent<IvanVisuals>();
            if (ivanVisuals)
            {
                // Showing the old hand is done instead of refreshing the tool graphics, not in
                // addition to it.
                if (ShowIvanOldHand)
                {
                    ivanVisuals.ShowOldHand();
                }
                else
                {
                    ivanVisuals.RefreshToolGraphics();
                }
            }

            PlayerController pc = ivan.GetComponent<PlayerController>();
            if (pc != null)
            {
                // These flags are the inverse of the inspector's Block settings.
                pc.CanIvanUseMagic = !BlockMagicUsage;
                pc.CanIvanUseTools = !BlockToolsUsage;
            }

            if (Globals.Instance)
            {
                // Each toggle posts exactly one event of a show/hide pair, so both choices are
                // stated explicitly on every activation.
                Globals.Instance.Events.PostPersistentEvent(ShowMinimap ? YagaEvents.ShowMinimap : YagaEvents.HideMinimap, null);
                Globals.Instance.Events.PostPersistentEvent(ShowIvanUIGameplayElements ? YagaEvents.ShowGameplayUI : YagaEvents.HideGameplayUI, null);
                CharacterStats charStats = ivan.GetComponent<CharacterStats>();
                    if (charStats != null && RestoreWillpower)
                    {
                        StartCoroutine(WillRestoreWillpower(charStats));
                    }

                if (SetGodMode)
                {
                    charStats.GodMode = true;
                }

                PlayerBadLuckController playerBadLuckController = pc.GetComponent<PlayerBadLuckController>();

                if (playerBadLuckController)
                {
                    playerBadLuckController.SetUpdateBadLuckFromBlessing(UpdateBadLuckFromBlessings);
                }

                Camera mainCam = Globals.Instance.InGameCamera;
                AmplifyColorEffect ace = mainCam.GetComponent<AmplifyColorEffect>();
                if (ace != null)
                {
                    // LUT priority: this spawn point's override first, then the map transition's
                    // current LUT, then the default from GameFeelTweakables if both are null.
                    ace.LutTexture = cameraLUTOverride != null ? cameraLUTOverride : YagaGame.CurrentGame.MapTransition.CurrentCameraLUT;
                    if (ace.LutTexture == null && Globals.Instance)
                    {
                        ace.LutTexture = Globals.Instance.GameFeelTweakables.DefaultCameraLUT;
                    }
                }
                

                WeatherEffectsEventArgs args = new WeatherEffectsEventArgs();
                // The override is used only when OverrideWeather is set; otherwise the map
                // transition's current weather is posted in the StartWeatherEffect event.
                args.NewWeatherConditions = OverrideWeather ? weatherConditionOVerride : YagaGame.CurrentGame.MapTransition.CurrentWeather;
                Globals.Instance.Events.PostPersistentEvent(YagaEvents.StartWeatherEffect, args);
            }
         
            // Camera boundaries are applied even when Globals is absent.
            if (cameraBoundsOnSpawn != null)
            {
                cameraBoundsOnSpawn.ApplyBoundaries();
            }
            
            SetPresenceString();
        }

        /// <summary>
        /// Returns at once when this spawn point or the current map data has its own presence id
        /// set.
        /// </summary>
        private void SetPresenceString()
        {
            if (!string.IsNullOrEmpty(OverridePresenceId))
            {
                return;
            }
            if (Globals.Instance)
            {
                var mapData = YagaGame.CurrentGame.MapTransition.CurrentMapData;
                if (mapData != null)
                {
                    if (!string.IsNullOrEmpty(mapData.OverridePresenceId))
                    {
                        return;
                    }
                    string regionName = mapData.EnvironmentTag.ToString();
                    if (!string.IsNullOrEmpty(regionName))
                    {
                        string key = "presence_region_" + regionName;
                    }
                }
            }
        }

        /// <summary>
        /// Runs at the end of the activation frame, and an entity without MovementData gets neither
        /// the facing nor the animation change. Facing is forced while ignoring up/down. Then
        /// either the IvanWakeUp move is put on the SecondaryAttack action or the default animation
        /// plays at time scale 1.
        /// </summary>
        private IEnumerator DelayFacing(Entity entity, Vector2 facing)
        {
            yield return new WaitForEndOfFrame();
            var moveData = entity.GetComponent<MovementData>();
            if (moveData == null) yield break;
            moveData.ForceFacing(facing, true);
            if (StartIvanSleeping)
            {
                entity.PostSelfEvent(YagaEvents.IvanCombatMoveChanging, new IvanCombatMoveChangingEventArgs
                {
                    CombatMoveAction = "SecondaryAttack",
                    CombatMoveName = "IvanWakeUp"
                });
            }
            else
            {
                entity.PostSelfEvent(YagaEvents.PlayDefaultAnimation, new AnimationChangingEventArgs()
                {
                    TimeScale = 1
                });
            }
        }
        
        /// <summary>
        /// After 0.5 seconds, recomputes MaxWillpower before reading it so the heal uses the
        /// current maximum, then restores stamina to full.
        /// </summary>
        private IEnumerator WillRestoreWillpower(CharacterStats charStats)
        {
            yield return new WaitForSeconds(0.5f);
            charStats.ComputeStat(Stat.MaxWillpower);
            charStats.HealUp(charStats[Stat.MaxWillpower], true);
            charStats.RecoverStamina(charStats[Stat.MaxStamina]);
        }
    }
    
}
