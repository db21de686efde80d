/*
 * Flat table of uint event ids, grouped into numeric bands by subject, which senders and listeners
 * pass alongside YagaEventArgs payloads, as in YagaBehaviour.OnSelfEvent. Every primary name has
 * its own number, with gaps left inside and between bands, and the block at the end adds second
 * names that resolve to numbers already in use. Being C# constants, the values are copied into
 * each caller at compile time, so renumbering an id means rebuilding every assembly that uses it,
 * and two ids must never share a number unless they are meant to be the same event.
 */
namespace yaga.code.engine
{
    public class YagaEvents
    {
        /// <summary>
        /// Zero is kept for no event; no name in the table, alias or primary, maps to it.
        /// </summary>
        public const uint Undefined = 0u;
        /// <summary>
        /// Values 1 to 23 cover game flow: levels, spawning, scene transitions, encounters and time
        /// freeze. 15 is not used.
        /// </summary>
        public const uint AStarGridCreated = 1u;
        /// <summary>
        /// Also reachable below as LEVEL_GENERATION_COMPLETED.
        /// </summary>
        public const uint LevelGenerationCompleted = 2u;
        public const uint NewLevelRequested = 3u;
        public const uint NewPlayerSpawned = 4u;
        public const uint PlayerDied = 5u;
        public const uint ShouldClearQuadTree = 6u;
        public const uint EntitySpawned = 7u;
        public const uint EntityKilled = 8u;
        public const uint StartTransitionToNewScene = 9u;
        public const uint EnemyEncountered = 10u;
        public const uint CombatEncounterCleared = 11u;
        public const uint FreezeTime = 12u;
        public const uint UnfreezeTime = 13u;
        public const uint CrossroadsExit = 14u;
        public const uint GameplayStart = 16u;
        public const uint SpawnYaga = 17u;
        public const uint RevivePlayersOnNextGameplayStart = 18u;
        public const uint KnockedOut = 19u;
        public const uint ResetCoinsDisplay = 20u;
        public const uint CombatEncounterStarted = 21u;
        public const uint ChapterTransition = 22u;
        public const uint EnergyChange = 23u;
        /// <summary>
        /// The 101 to 117 band covers interaction, sensors, rooms and prompts. 111 to 113 are not
        /// used.
        /// </summary>
        public const uint InteractedWith = 101u;
        public const uint SensorEnter = 102u;
        public const uint SensorExit = 103u;
        public const uint TransitionToAnotherRoom = 104u;
        public const uint ThinkOutLoud = 105u;
        public const uint PlayerTriedToPickupObject = 106u;
        public const uint SwitchToggled = 107u;
        public const uint UserSelectedChoice = 108u;
        public const uint PlayerEnteredRoom = 109u;
        public const uint PlayerExitedRoom = 110u;
        public const uint EnableBossDialogue = 114u;
        public const uint TresureDigged = 115u;
        public const uint InteractionPromptShown = 116u;
        public const uint CutsceneEnded = 117u;
        /// <summary>
        /// The 201 to 204 band covers position, touch and movement.
        /// </summary>
        public const uint PositionChanged = 201u;
        public const uint IvanTouchedMe = 202u;
        public const uint MovementEnded = 203u;
        public const uint MovementChanged = 204u;
        /// <summary>
        /// The 301 to 333 band covers player actions and resources such as hammer, stamina, dodge,
        /// deflect and coins. 309, 310 and 330 are skipped.
        /// </summary>
        public const uint HammerReleased = 301u;
        public const uint HammerReturned = 302u;
        /// <summary>
        /// AttackResult, 303, is a separate id from Hit, 401, and from the HIT_RESULTS alias of
        /// Hit.
        /// </summary>
        public const uint AttackResult = 303u;
        public const uint TiredStarted = 304u;
        public const uint ChargedStarted = 305u;
        public const uint StateEnded = 306u;
        public const uint DrinkUsed = 307u;
        public const uint DrinkGained = 308u;
        public const uint CoinsChanged = 311u;
        public const uint SpawnPointActivated = 312u;
        public const uint StartFlying = 313u;
        public const uint EndFlying = 314u;
        public const uint PowershotReady = 315u;
        public const uint ReputationChanged = 316u;
        public const uint TriggerLuckEvent = 317u;
        public const uint BadLuckVFXPeak = 318u;
        public const uint StaminaUsed = 319u;
        public const uint RestoreStamina = 320u;
        public const uint Underground = 321u;
        public const uint CraftWeapon = 322u;
        public const uint StartDodge = 323u;
        public const uint EndDodge = 324u;
        public const uint StartDeflecting = 325u;
        public const uint EndDeflecting = 326u;
        public const uint IvansShieldWasHit = 327u;
        public const uint HookStunedTarget = 328u;
        public const uint AddShieldDash = 329u;
        public const uint BodyPartsChanged = 331u;
        public const uint InputDisabled = 332u;
        public const uint EntityBlockLookAt = 333u;
        /// <summary>
        /// The 401 to 426 band covers hits, stuns, pushback, status effects and kills. 412 is
        /// skipped.
        /// </summary>
        public const uint Hit = 401u;
        public const uint Destroyed = 402u;
        public const uint StunnedEvent = 403u;
        public const uint PushbackEvent = 404u;
        public const uint UpdateGridForObject = 405u;
        public const uint HasHitOther = 406u;
        public const uint RemoveStunState = 407u;
        public const uint FearedEvent = 408u;
        public const uint NewStatusEffect = 409u;
        public const uint RemoveStatusEffect = 410u;
        public const uint TriggerCooldown = 411u;
        public const uint CollisionEvent = 413u;
        public const uint ParryableEvent = 414u;
        public const uint ParryEffect = 415u;
        public const uint HasKilledOther = 416u;
        public const uint StaggeredEvent = 417u;
        public const uint FocusedPushbackEvent = 418u;
        public const uint EnemyShieldHit = 419u;
        public const uint WeaponDestroyedByLikho = 420u;
        public const uint IvanHookReleased = 421u;
        public const uint IvanBearPawAimingDone = 422u;
        public const uint HookHit = 423u;
        public const uint HasKilledEnemy = 424u;
        public const uint ByPassStagger = 425u;
        public const uint ShieldDash = 426u;
        /// <summary>
        /// The 501 to 511 band covers combat moves, hurtboxes and colliders.
        /// </summary>
        public const uint CombatMoveRequested = 501u;
        public const uint CombatMoveEnded = 502u;
        public const uint CombatMoveStarted = 503u;
        public const uint HurtboxChanged = 504u;
        public const uint CollidersChanged = 505u;
        public const uint SpawnDamager = 506u;
        public const uint InvisibilityEnabled = 507u;
        public const uint Targeted = 508u;
        public const uint TryTriggerBadLuck = 509u;
        public const uint BasicAttack = 510u;
        public const uint CombatMoveCancelled = 511u;
        /// <summary>
        /// The 601 to 606 band covers animation changes, queued and default animations and
        /// animation events, with no gaps.
        /// </summary>
        public const uint AnimationChanging = 601u;
        public const uint AnimationReachedRecoveryStart = 602u;
        public const uint AnimationEvent = 603u;
        public const uint QueueAnimation = 604u;
        public const uint PlayDefaultAnimation = 605u;
        public const uint PlayCurrentAnimation = 606u;
        /// <summary>
        /// The 701 to 710 band mixes damage, skeleton and graphics swaps, health regeneration,
        /// camera shake, frame freeze, blood spill and hit feedback, with no gaps.
        /// </summary>
        public const uint EntityDamaged = 701u;
        public const uint SkeletonChanging = 702u;
        public const uint GraphicsChanging = 703u;
        public const uint EntityHealthRegeneration = 704u;
        public const uint FormChanging = 705u;
        public const uint ShakeCameraCustom = 706u;
        public const uint FrameFreeze = 707u;
        public const uint BloodSpillIntensity = 708u;
        public const uint IvanAttackMiss = 709u;
        public const uint IvanGoldBonusDamage = 710u;
        /// <summary>
        /// The 801 to 849 band covers UI show, hide and refresh events. 804 and 816 are skipped.
        /// </summary>
        public const uint AddMenu = 801u;
        public const uint RemoveMenu = 802u;
        public const uint ShowIvansStats = 803u;
        public const uint PlayUISound = 805u;
        public const uint RefreshBanner = 806u;
        public const uint HideIvanUI = 807u;
        public const uint ShowIvanUI = 808u;
        public const uint ShakeCoinsUI = 809u;
        public const uint ShakeStaminaBarUI = 810u;
        public const uint UpdateMinLuckrequiredUI = 811u;
        public const uint ShakeItemCooldownUI = 812u;
        public const uint ShakeCamera = 813u;
        public const uint GenerateMinimap = 814u;
        public const uint EnlargeMinimap = 815u;
        public const uint PresentCharmStack = 817u;
        public const uint StartDialogueConversation = 818u;
        public const uint HideDialogueUI = 819u;
        public const uint ShowBossHealthBar = 820u;
        public const uint HideBossHealthBar = 821u;
        public const uint ShowMinimap = 822u;
        public const uint HideMinimap = 823u;
        public const uint UpdateItemsUIDisplay = 824u;
        public const uint DisplayCharmSelectionSudice = 825u;
        public const uint HideGiftUI = 826u;
        public const uint PresentXPDisplay = 827u;
        public const uint HideXPDisplay = 828u;
        public const uint DialogueUIWasHidden = 829u;
        public const uint UpdateWeaponsDisplay = 830u;
        public const uint StartTradeStackAnimation = 831u;
        public const uint ShowGameTip = 832u;
        public const uint HideGameTip = 833u;
        public const uint ShowGameplayUI = 834u;
        public const uint HideGameplayUI = 835u;
        public const uint CoinsAndBodyPartsUI = 836u;
        public const uint CraftingDone = 837u;
        public const uint CraftingCancelled = 838u;
        public const uint BadLuckChanged = 839u;
        public const uint OpenSalvageUI = 840u;
        public const uint HideSalvageUI = 841u;
        public const uint AddMinimapIcon = 842u;
        public const uint CleanupHammerUI = 843u;
        public const uint HideHammerUI = 844u;
        public const uint HideHints = 845u;
        public const uint ShakeLuckBarUI = 846u;
        public const uint PauseSound = 847u;
        public const uint UnpauseSound = 848u;
        public const uint UpdateLevelOfFoggedParticles = 849u;
        /// <summary>
        /// The 1201 to 1206 inventory band is declared ahead of 1001, so declaration order does not
        /// follow numeric order.
        /// </summary>
        public const uint InventoryChanged = 1201u;
        public const uint GiftProcessStarted = 1202u;
        public const uint OpenOrCloseInventoryUI = 1203u;
        public const uint GiftProcessCanceled = 1204u;
        public const uint OpenOrCloseQuickActionUI = 1205u;
        public const uint ShowDialogueParticipant = 1206u;
        /// <summary>
        /// The 1001 to 1010 band covers traits, weapons, hammer and magic item changes, personality
        /// mods, and XP and bad-luck awards and resets, with no gaps.
        /// </summary>
        public const uint TraitReceived = 1001u;
        public const uint NewWeaponReceived = 1002u;
        public const uint SecondaryWeaponChanged = 1003u;
        public const uint HammerChanged = 1004u;
        public const uint MagicItemChanged = 1005u;
        public const uint PersonalityMod = 1006u;
        public const uint AwardXP = 1007u;
        public const uint ResetXP = 1008u;
        public const uint ResetBadLuck = 1009u;
        public const uint AwardBadLuck = 1010u;
        /// <summary>
        /// The 1101 to 1113 band covers items and currency. 1104 and 1107 are skipped.
        /// </summary>
        public const uint ItemSpawned = 1101u;
        public const uint ItemReceived = 1102u;
        public const uint ItemDrop = 1103u;
        public const uint ItemForged = 1105u;
        public const uint ItemGift = 1106u;
        public const uint ItemConsumed = 1108u;
        public const uint GoldSpent = 1109u;
        public const uint BreadDroped = 1110u;
        public const uint CoinsPickedUP = 1111u;
        public const uint ShoppingSucceeded = 1112u;
        public const uint SpawnVFX = 1113u;
        /// <summary>
        /// The 1401 to 1412 band covers level exits, path barriers, world charms and story
        /// outcomes; 1403 and 1407 are not used.
        /// </summary>
        public const uint SkazkaLevelExit = 1401u;
        public const uint SkazkaPathRemoveBarrier = 1402u;
        public const uint AddWorldCharm = 1404u;
        public const uint RemoveWorldCharm = 1405u;
        public const uint RefreshCharmUI = 1406u;
        public const uint ChickenReachedDestination = 1408u;
        public const uint HenGuardianGotMad = 1409u;
        public const uint BukavacSpared = 1410u;
        public const uint BukavacKilled = 1411u;
        public const uint HelpedOthers = 1412u;
        /// <summary>
        /// 1601 to 1602, 1701 and 1801 to 1804 are small bands for pickable object pooling and
        /// pickup, reaching a target and the Sudice dialog.
        /// </summary>
        public const uint RemovePickableObjectFromPool = 1601u;
        public const uint ItemPickedUp = 1602u;
        public const uint ReachedTarget = 1701u;
        public const uint StartSudiceDialog = 1801u;
        public const uint SudiceDialogOptionsSelected = 1802u;
        public const uint SudiceDialogOptionsDeselected = 1803u;
        public const uint SudiceDialogOptionsConfirmed = 1804u;
        /// <summary>
        /// 2001 and 2002 start and stop weather effects.
        /// </summary>
        public const uint StartWeatherEffect = 2001u;
        public const uint StopWeatherEffect = 2002u;
        /// <summary>
        /// These are separate ids from SensorEnter and SensorExit, 102 and 103, so a listener for
        /// one pair does not receive the other.
        /// </summary>
        public const uint TouchSensorEnter = 3102u;
        public const uint TouchSensorExit = 3103u;
        /// <summary>
        /// Other names that callers write as YagaEvents.X for the ids above. Each is the same
        /// event as the id it names, so a poster and a listener that use different names meet.
        /// </summary>
        public const uint LEVEL_GENERATION_COMPLETED = LevelGenerationCompleted;
        /// <summary>
        /// PlayerSpawned is NewPlayerSpawned, 4, and INTERACTED_WITH is InteractedWith, 101.
        /// </summary>
        public const uint PlayerSpawned = NewPlayerSpawned;
        public const uint INTERACTED_WITH = InteractedWith;
        /// <summary>
        /// WeaponCrafted resolves to CraftingDone, 837, in the UI band, not to ItemForged, 1105.
        /// </summary>
        public const uint WeaponCrafted = CraftingDone;
        /// <summary>
        /// HIT_RESULTS and SelfDamaged both resolve to Hit, 401, so three names share that id and a
        /// listener registered under any of them hears all three.
        /// </summary>
        public const uint HIT_RESULTS = Hit;
        public const uint SelfDamaged = Hit;
        /// <summary>
        /// SelfStunned is StunnedEvent, 403, and OBSTACLE_COLLIDER_BOUNDS is UpdateGridForObject,
        /// 405.
        /// </summary>
        public const uint SelfStunned = StunnedEvent;
        public const uint OBSTACLE_COLLIDER_BOUNDS = UpdateGridForObject;
        /// <summary>
        /// HitObject is HasHitOther, 406, not Hit, 401.
        /// </summary>
        public const uint HitObject = HasHitOther;
        /// <summary>
        /// SelfFeared is FearedEvent, 408, and ApplyStatusEffect is NewStatusEffect, 409.
        /// </summary>
        public const uint SelfFeared = FearedEvent;
        public const uint ApplyStatusEffect = NewStatusEffect;
        /// <summary>
        /// BlockedDamage is ParryEffect, 415, not ParryableEvent, 414.
        /// </summary>
        public const uint BlockedDamage = ParryEffect;
        /// <summary>
        /// IvanCombatMoveChanging is CombatMoveRequested, 501, and StartRecoveryStateCombatMove is
        /// CombatMoveStarted, 503, not CombatMoveEnded or AnimationReachedRecoveryStart.
        /// </summary>
        public const uint IvanCombatMoveChanging = CombatMoveRequested;
        public const uint StartRecoveryStateCombatMove = CombatMoveStarted;
        /// <summary>
        /// CombatTargetHighlighted is Targeted, 508; CharacterAnimationChanged is
        /// AnimationChanging, 601; HealthRegenerated is EntityHealthRegeneration, 704.
        /// </summary>
        public const uint CombatTargetHighlighted = Targeted;
        public const uint CharacterAnimationChanged = AnimationChanging;
        public const uint HealthRegenerated = EntityHealthRegeneration;
        /// <summary>
        /// MenuOpened is HideIvanUI, 807, and MenuClosed is HideGiftUI, 826, so posting either menu
        /// name also reaches listeners for those UI ids.
        /// </summary>
        public const uint MenuOpened = HideIvanUI;
        public const uint MenuClosed = HideGiftUI;
        /// <summary>
        /// StaminaBarShake is ShakeStaminaBarUI, 810, and ShowDialogueUI is
        /// StartDialogueConversation, 818.
        /// </summary>
        public const uint StaminaBarShake = ShakeStaminaBarUI;
        public const uint ShowDialogueUI = StartDialogueConversation;
        /// <summary>
        /// ShowTipIndicator and HideTipIndicator map to ShowGameTip, 832, and HideGameTip, 833.
        /// </summary>
        public const uint ShowTipIndicator = ShowGameTip;
        public const uint HideTipIndicator = HideGameTip;
        /// <summary>
        /// GiftSent is InventoryChanged, 1201, so inventory-change listeners also hear gift sends;
        /// GiftProcessClosed is GiftProcessCanceled, 1204.
        /// </summary>
        public const uint GiftSent = InventoryChanged;
        public const uint GiftProcessClosed = GiftProcessCanceled;
        /// <summary>
        /// ITEM_RECEIVED is ItemReceived, 1102, and HelpedOtherEntity is HelpedOthers, 1412.
        /// </summary>
        public const uint ITEM_RECEIVED = ItemReceived;
        public const uint HelpedOtherEntity = HelpedOthers;
    }
}
