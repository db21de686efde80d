/*
 * Holds the game's fixed string identifiers in one place, grouped into nested classes by what they
 * name: animations, tags, layers, input actions, events, quests, items and more. Most members are
 * compile-time constants, so other code compares against or passes these exact strings, and any
 * edit has to match the assets, data or settings that use the same text. Many groups also expose a
 * static Values array holding some or all of their constants. YagaPropertyAttribute carries a path
 * of the form "Namespace.Strings+Group.Values" that names such an array. The arrays and the markup
 * dictionary are single shared instances, handed out by reference.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;

namespace yaga.code.game
{
    /// <summary>
    /// Acts only as a container. It has no instance members, and every group below is a nested
    /// class whose members are static or const, so nothing needs an instance of Strings to reach
    /// them.
    /// </summary>
    public class Strings
    {
        /// <summary>
        /// Kept equal to the character written into ExpanderSeparatorFormat. Text built with that
        /// format therefore contains exactly one of this char between its two parts, as long as
        /// neither argument itself contains the char.
        /// </summary>
        public const char ExpanderSeparatorChar = '↕';
        /// <summary>
        /// A composite format string for string.Format: argument 0, a space, the separator, a
        /// newline, then argument 1. For example string.Format(ExpanderSeparatorFormat, "Sword",
        /// "Deals 5") gives "Sword ↕\nDeals 5". Splitting that on ExpanderSeparatorChar yields
        /// "Sword " and "\nDeals 5", so the pieces keep the trailing space and the leading newline
        /// unless they are trimmed.
        /// </summary>
        public const string ExpanderSeparatorFormat = "{0} ↕\n{1}";

        /// <summary>
        /// Holds fallback values rather than a set of identifiers. It has a single story id and no
        /// Values list.
        /// </summary>
        public class Defaults
        {
            /// <summary>
            /// Uses the same lower snake-case style as the other ids. It has to equal the id of an
            /// existing story wherever it is looked up, because nothing here checks it.
            /// </summary>
            public const string DefaultStoryId = "story_ivan";
        }

        /// <summary>
        /// Audio bus paths written in the "bus:/" form, with "/" separating nested bus names. The
        /// text must match the bus names defined in the audio project character for character.
        /// </summary>
        public class AudioConstants
        {
            public const string MusicBusPath = "bus:/Music";
            /// <summary>
            /// This path is SfxBusPath followed by "/Ambiance", so it names a bus nested under the
            /// SFX bus rather than a sibling of it.
            /// </summary>
            public const string AmbientBusPath = "bus:/SFX/Ambiance";
            public const string SfxBusPath = "bus:/SFX";
            public const string VoicesBusPath = "bus:/Voices";
        }

        /// <summary>
        /// Achievement ids. Each is the text "achievement." followed by exactly the constant's own
        /// name; for example tool_sickle is "achievement.tool_sickle". There is no Values array
        /// here, so the ids can be reached only by name.
        /// </summary>
        public class AchievementIds
        {
            public const string apple_gilded = "achievement.apple_gilded";
            public const string apple_golden = "achievement.apple_golden";
            public const string bad_faith = "achievement.bad_faith";
            public const string boss_helper = "achievement.boss_helper";
            public const string chicken_killer = "achievement.chicken_killer";
            public const string church_bell = "achievement.church_bell";
            public const string endgame = "achievement.endgame";
            public const string ending_blacksmith = "achievement.ending_blacksmith";
            public const string ending_death = "achievement.ending_death";
            public const string ending_ivan_advisor = "achievement.ending_ivan_advisor";
            public const string ending_ivan_maria = "achievement.ending_ivan_maria";
            public const string ending_ivan_tzar = "achievement.ending_ivan_tzar";
            public const string ending_tzar_win = "achievement.ending_tzar_win";
            public const string heated_heart = "achievement.heated_heart";
            public const string koschei_free = "achievement.koschei_free";
            public const string koschei_locked = "achievement.koschei_locked";
            public const string likho_dead = "achievement.likho_dead";
            public const string likho_spared = "achievement.likho_spared";
            public const string morozko_dead = "achievement.morozko_dead";
            public const string morozko_masha = "achievement.morozko_masha";
            public const string no_time_to_read = "achievement.no_time_to_read";
            public const string no_tools = "achievement.no_tools";
            public const string personality_aggressive = "achievement.personality_aggressive";
            public const string personality_balanced = "achievement.personality_balanced";
            public const string personality_foolish = "achievement.personality_foolish";
            public const string personality_greedy = "achievement.personality_greedy";
            public const string personality_righteous = "achievement.personality_righteous";
            public const string poludnica_love_ivan = "achievement.poludnica_love_ivan";
            public const string poludnica_love_madman = "achievement.poludnica_love_madman";
            public const string poludnica_love_polevik = "achievement.poludnica_love_polevik";
            public const string rich_priest = "achievement.rich_priest";
            public const string tool_bearpaw = "achievement.tool_bearpaw";
            public const string tool_cartwheel = "achievement.tool_cartwheel";
            public const string tool_chainfork = "achievement.tool_chainfork";
            public const string tool_shovel = "achievement.tool_shovel";
            public const string tool_sickle = "achievement.tool_sickle";
            public const string trick_threat = "achievement.trick_threat";
            public const string vodnik_free = "achievement.vodnik_free";
            public const string vodnik_kill = "achievement.vodnik_kill";
            public const string water_muddy = "achievement.water_muddy";
            public const string water_pure = "achievement.water_pure";
            public const string one_handed_blacksmith = "achievement.one_handed_blacksmith";
        }

        /// <summary>
        /// Unity attribute for serialized members. Its StaticPath names a static list of strings,
        /// written as the owning type's full name, then ".", then the member name. Deriving from
        /// PropertyAttribute is what lets a Unity PropertyDrawer registered for this attribute type
        /// draw the marked field.
        /// </summary>
        public class YagaPropertyAttribute : PropertyAttribute
        {
            /// <summary>
            /// Public and writable, and set by whichever constructor runs. The text is stored as
            /// given, with no check that the type or member exists, so a mistyped path only shows
            /// up where the path is resolved.
            /// </summary>
            public string StaticPath;

            /// <summary>
            /// Takes the path text directly, for example AnimationEvents.Path. Attribute arguments
            /// must be compile-time constants, so a const string like that one or a literal is what
            /// can be passed here. A null type given to the other constructor throws while FullName
            /// is read, before this constructor is reached.
            /// </summary>
            public YagaPropertyAttribute(string staticPath)
            {
                this.StaticPath = staticPath;
            }

            /// <summary>
            /// Names the list by its group and member, so typeof(Strings.CombatMoveNames) gives
            /// "yaga.code.game.Strings+CombatMoveNames.Values", the same path as the string form.
            /// </summary>
            public YagaPropertyAttribute(System.Type type, string field = "Values") : this(type.FullName + "." + field)
            {
            }
        }

        /// <summary>
        /// Ids of menus and scenes. Values gathers all 21 constants, 19 menus and 2 scenes, in an
        /// order of its own that differs from the order of declaration.
        /// </summary>
        public class ScreenIds
        {
            /// <summary>
            /// Filled from the const fields declared below it. Consts are compile-time values, so
            /// their place after this initializer doesn't matter and no entry ends up null. A plain
            /// static string field declared later would still be null when this initializer runs.
            /// </summary>
            private static string[] values = new string[]
            {
                TitleMenu,
                MainMenu,
                PauseMenu,
                OptionsMenu,
                ConfirmQuitMenu,
                ControllerButtonsMenu,
                DeathMenu,
                CraftingMenu,
                IvanUIMenu,
                CrossroadsMenu,
                IvanStatsMenu,
                InventoryMenu,
                CharacterMenu,
                CheatsMenu,
                SaveSlotsMenu,
                EndGameMenu,
                HintsMenu,
                CreditsMenu,
                WorldScene,
                CrossroadScene,
                AchievementsMenu,
            };

            public const string TitleMenu = "title_menu";
            public const string MainMenu = "main_menu";
            public const string PauseMenu = "pause_menu";
            public const string OptionsMenu = "options_menu";
            public const string ConfirmQuitMenu = "confirm_quit_menu";
            /// <summary>
            /// The text says "controller_button_layout_menu" while the constant is named
            /// ControllerButtonsMenu. Find it through the constant, not by rebuilding the string
            /// from the name.
            /// </summary>
            public const string ControllerButtonsMenu = "controller_button_layout_menu";
            public const string DeathMenu = "death_menu";
            public const string CraftingMenu = "crafting_menu";
            public const string IvanUIMenu = "ivan_ui_menu";
            public const string CrossroadsMenu = "crossroads_menu";
            public const string IvanStatsMenu = "ivan_stats_menu";
            public const string InventoryMenu = "inventory_menu";
            public const string CharacterMenu = "character_menu";
            public const string HintsMenu = "hints_menu";
            public const string CheatsMenu = "cheats_menu";
            /// <summary>
            /// SaveSlotsMenu ("save_slots") and EndGameMenu ("end_game") carry no "_menu" suffix,
            /// unlike most menu ids here. Code that strips or adds that suffix can't assume it is
            /// present.
            /// </summary>
            public const string SaveSlotsMenu = "save_slots";
            public const string EndGameMenu = "end_game";
            public const string CreditsMenu = "credits_menu";
            public const string AchievementsMenu = "achievements_menu";

            /// <summary>
            /// The two scene ids share the Values list with the menus. Membership in Values alone
            /// can't tell a scene id from a menu id.
            /// </summary>
            public const string WorldScene = "world";
            public const string CrossroadScene = "crossroads_camp";

            /// <summary>
            /// Returns the shared array itself, not a copy. A caller that writes an element changes
            /// the list that every later caller sees.
            /// </summary>
            public static string[] Values
            {
                get { return values; }
            }
        }

        /// <summary>
        /// Input map names. Each must match a configured map name exactly, spaces and case
        /// included, for example "Ivan Map" and not "IvanMap".
        /// </summary>
        public class RewiredMaps
        {
            public const string Ivan = "Ivan Map";
            public const string UIMap = "UI Map";
            public const string Dialogue = "Dialogue Map";
            public const string Prompt = "Ivan Prompt Map";
            public const string Movement = "Ivan Movement Map";
            public const string Pause = "Ivan Pause Map";
            public const string Cutscenes = "Cutscene Map";
        }

        /// <summary>
        /// Layout names have no spaces, unlike the map names above. There is one entry each for
        /// keyboard, controller, mouse and touch.
        /// </summary>
        public class RewiredLayouts
        {
            public const string Keyboard = "IvanKeyboardLayout";
            public const string Controller = "IvanJoyLayout";
            public const string Mouse = "IvanMouseLayout";
            public const string TouchController = "IvanTouchLayout";
        }

        /// <summary>
        /// The text "Player" is the same as Tags.Player, but nothing here ties the two constants
        /// together. Changing one leaves the other as it is.
        /// </summary>
        public class RewiredPlayers
        {
            public const string Player = "Player";
        }

        /// <summary>
        /// Names of Ivan's two graphics variants. There is no Values list for them.
        /// </summary>
        public class CharacterGraphics
        {
            public const string IvanNormal = "normal_graphics";
            public const string IvanFly = "fly_graphics";
        }

        /// <summary>
        /// Animation clip names. They are not unique: Idle, FriendlyVFXLoop, CombatBlockerIdle and
        /// YagaHutIdle are all "idle". Disappear, NightingaleDissapear, KoscheiShieldDisappear and
        /// KoscheiSteadDisappear are all "disappear". A name read back from a playing animation
        /// therefore can't be mapped to a single constant.
        /// </summary>
        public class Animations
        {
            public const string Idle = "idle";
            public const string Run = "run";

            /// <summary>
            /// The plain and charged dodge clips differ only by the "_charged" suffix, the same
            /// pattern used by IvanRangedEndCharged.
            /// </summary>
            public const string IvanDodge = "dodge";
            public const string IvanDodgeCharged = "dodge_charged";
            /// <summary>
            /// Same text as IvanAttackAnticipation further down, so both constants select the same
            /// clip.
            /// </summary>
            public const string IvanMeleeRangedAnticipation  = "attack_anticipation";
            public const string IvanRangedStart  = "ranged_start";
            public const string IvanRangedLoop = "ranged_loop";
            public const string IvanRangedLoopUp = "ranged_loop_up";
            public const string IvanRangedLoopDown = "ranged_loop_down";
            public const string IvanRangedEnd = "ranged_end";
            public const string IvanRangedEndCharged = "ranged_end_charged";
            /// <summary>
            /// The constant carries no number, but its text is "melee1".
            /// </summary>
            public const string IvanMelee = "melee1";
            public const string IvanAttackAnticipation = "attack_anticipation";
            public const string IvanMeleeChargedStart = "melee_charged_start";
            public const string IvanMeleeChargedLoop = "melee_charged_loop";
            public const string IvanMeleeChargedEnd = "melee_charged_end";
            public const string IvanBlushing = "blushing";
            public const string IvanShieldParryStart = "shield_parry_start";
            public const string IvanShieldParryLoop = "shield_parry_loop";
            public const string IvanShieldParryEnd = "shield_parry_end";
            public const string IvanInvisOn = "invis_on";
            public const string IvanInvisOff = "invis_off";
            public const string IvanRevive = "revive";
            
            /// <summary>
            /// Bearclaw uses start/idle/end, while most other three-part sets here use
            /// start/loop/end. Code that builds a middle clip name by appending "_loop" would not
            /// produce "bearclaw_idle".
            /// </summary>
            public const string IvanBearclawStart = "bearclaw_start";
            public const string IvanBearclawIdle = "bearclaw_idle";
            public const string IvanBearclawEnd = "bearclaw_end";

            public const string IvanShieldDash = "shield_dash";

            /// <summary>
            /// These texts differ from the constant names: IvanSleep is "sleeping", IvanGetUp is
            /// "getup" and IvanDigg is "shovel_dig".
            /// </summary>
            public const string IvanSleep = "sleeping";
            public const string IvanGetUp = "getup";
            public const string IvanDigg = "shovel_dig";
            public const string IvanGainTool = "gain_tool";

            /// <summary>
            /// ScytheWhirlwind's text begins with "sickle", not "scythe", as does SickleAttack
            /// below.
            /// </summary>
            public const string ScytheWhirlwind = "sickle_whirlwind_loop";
            public const string SickleAttack = "sickle_attack";

            public const string IvanShieldParryMove = "shield_parry_move";

            public const string IvanHookStart = "hook_throw_start";
            public const string IvanHookLoop = "hook_throw_loop";
            public const string IvanHookEnd = "hook_throw_end";

            public const string IvanDrink = "drink";

            /// <summary>
            /// Bukavac names are short generic verbs. "jump" and "land" are also the texts of
            /// NightingaleJump and NightingaleLand, so these strings alone don't tell the
            /// characters apart.
            /// </summary>
            public const string BukavacSpit = "spit";
            public const string BukavacJump = "jump";
            public const string BukavacJumpSimple = "jump_simple";
            public const string BukavacLand = "land";
            public const string BukavacPuke = "puke";
            public const string BukavacYieldFailure = "yield_failure";
            public const string BukavacYieldLoop = "yield_loop";
            public const string BukavacYieldStart = "yield_start";
            public const string BukavacYieldSuccess = "yield_success";
            
            /// <summary>
            /// "death" is shared with VodyanoyMamaPuddleDeath, BearTrapDestroyed and
            /// CombatBlockerDeath.
            /// </summary>
            public const string Death = "death";
            public const string ProjectileSplash = "splash";
            
            public const string KingPointing = "pointing";
            
            public const string HenStomp = "stomp";
            public const string HenMelee = "melee_attack";
            public const string HenGettingUp = "getting_on_feet";
            public const string HenSittingDown = "sitting_on_ground";
            public const string HenSittingIdle = "sitting_idle";
            
            /// <summary>
            /// The kid and mama hide and unhide constants use the same two strings, "hide" and
            /// "unhide".
            /// </summary>
            public const string VodyanoyKidHide = "hide";
            public const string VodyanoyKidUnhide = "unhide";
            
            public const string VodyanoyMamaMelee = "melee";
            public const string VodyanoyMamaHide = "hide";
            public const string VodyanoyMamaUnhide = "unhide";
            public const string VodyanoyMamaPuddleSpawn = "spawn";
            public const string VodyanoyMamaPuddleDeath = "death";
            
            public const string ItemChestOpen = "open";
            
            public const string BearTrapClose = "close";
            public const string BearTrapDestroyed = "death";
            
            public const string FriendlyVFXSPawn = "spawn";
            public const string FriendlyVFXLoop = "idle";
            
            public const string VodnikHealing = "healing";
            public const string VodnikChant = "chant";
            
            public const string Disappear = "disappear";
            public const string Appear = "appear";
            
            public const string CombatBlockerAppear = "appear";
            public const string CombatBlockerDeath = "death";
            public const string CombatBlockerIdle = "idle";
            
            public const string FlyRise = "rise";
            
            public const string YagaHutFall = "fall";
            public const string YagaHutIdle = "idle";
            
            public const string Scream = "scream";
            public const string Stagger = "stagger";
            public const string Disarm = "disarmed";
            
            public const string NightingaleAmbush = "ambush";
            public const string NightingaleDissapear = "disappear";
            public const string NightingaleJump = "jump";
            public const string NightingaleLand= "land";
            public const string NightingaleMeleeAttack = "melee_attack";
            public const string NightingaleShoorArrow = "shoot_arrow";
            public const string NightingaleThrowKnife = "throw_knife_short";
            public const string NightingaleThrowKnifeWithRecovery = "throw_knife_with_recovery";
            public const string NightingaleThrowSatchel = "throw_satchel";
            public const string NightingaleWhistle = "whistle";
            public const string NightingaleArrowFall = "fall";
            public const string NightingaleArrowShortFall = "short_fall";

            /// <summary>
            /// Each headbutt and charge set uses start, loop and end names. The two charge sets
            /// below add a fourth name ending in "_hit_obstacle".
            /// </summary>
            public const string HeadbuttStart = "headbutt_start";
            public const string HeadbuttLoop = "headbutt_loop";
            public const string HeadbuttEnd = "headbutt_end";
            
            public const string SummonPitcher = "summon_pitcher";
            public const string StaggerWithPithcer = "stagger_with_pitcher";
            public const string SummonBeam = "summon_beam";
            public const string SummonMiror = "summon_mirror";
            public const string GetAngry = "get_angry";
            public const string HeadbuttChargeStart = "headbutt_charge_start";
            public const string HeadbuttChargeLoop = "headbutt_charge_loop";
            public const string HeadbuttChargeEnd = "headbutt_charge_end";
            public const string HeadbuttChargeHitEnvironment = "headbutt_charge_hit_obstacle";

            public const string SickleChargeStart = "sickle_charge_start";
            public const string SickleChargeLoop = "sickle_charge_loop";
            public const string SickleChargeEnd = "sickle_charge_end";
            public const string SickleChargeHitEnvironment = "sickle_charge_hit_obstacle";

            public const string CrowLandOnRock = "land_on_rock";
            public const string CrowDropItem = "crow_drop";

            public const string WorldItemDrop = "drop";
            public const string WorldItemFallFromSky = "fall_from_sky";
            public const string WorldItemCollect = "collect";

            public const string NuzdhaCrackerdIdle = "cracked_rock";
            public const string NuzdhaIdleRock = "idle_rock";
            public const string NuzdhaLeaveAngry = "leave_angry";
            public const string NuzdhaLeaveTapRock = "leave_tap_rock";

            public const string KoscheiChannelingStart = "channel_start";
            public const string KoscheiChannelingLoop = "channel_loop";
            public const string KoscheiChannelingEnd = "channel_end";
            /// <summary>
            /// Koschei's melee clips are "attack_" plus the weapon. The moves with the same weapons
            /// in CombatMoveNames are "KoscheiMelee" plus the weapon, so values from the two groups
            /// can't be swapped for each other.
            /// </summary>
            public const string KoscheiMeleeAxe = "attack_axe";
            public const string KoscheiMeleeLongSword = "attack_longsword";
            public const string KoscheiMeleeShortSword = "attack_shortsword";
            public const string KoscheiMeleeMace = "attack_mace";
            public const string KoscheiShieldHit = "was_hit";
            public const string KoscheiShieldDisappear = "disappear";
            public const string KoscheiTeleportStart = "teleport_start";
            public const string KoscheiTeleportEnd = "teleport_end";
            public const string KoscheiNearDeathTeleportStart = "near_death_teleport_start";
            public const string KoscheiNearDeathTeleportEnd = "near_death_teleport_end";
            public const string KoscheiSteadAppear = "appear";
            public const string KoscheiSteadDisappear = "disappear";
            public const string KoscheiSteadRun = "run";

            public const string BoarChargeStart = "charge_start";
            public const string BoarChargeLoop = "charge_loop";
            public const string BoarChargeEnd = "charge_end";

            public const string PsoglavWifeThrowSteak = "throw_steak";

            public const string Block = "block";

            /// <summary>
            /// Morozko has separate breathe-in and breathe-out sets, each with its own start, loop
            /// and end texts.
            /// </summary>
            public const string MorozkoBreatheInStart = "breathe_in_start";
            public const string MorozkoBreatheInLoop = "breathe_in_loop";
            public const string MorozkoBreatheInEnd = "breathe_in_end";
            public const string MorozkoBreatheOutStart = "breathe_out_start";
            public const string MorozkoBreatheOutLoop = "breathe_out_loop";
            public const string MorozkoBreatheOutEnd = "breathe_out_end";

            public const string StuhacBossBolt = "shoot_frost_bolt";
            public const string StuhacBossBoltRecovery = "shoot_frost_bolt_with_recovery";
            public const string StuhacWindStart = "radial_wind_blow_start";
            public const string StuhacWindLoop = "radial_wind_blow_loop";
            public const string StuhacWindEnd = "radial_wind_blow_end";

            public const string ChortHookPullEnd = "hook_pull_end";
            public const string ChortHookPullStart = "hook_pull_start";
            public const string ChortHookPullLoop = "hook_pull_loop";
            public const string Heal = "heal";
            public const string ChortStenchOfEvil = "fart";

            public const string StrigaFlyIn = "fly_in";
            public const string StrigaFlyAway = "fly_away";

            /// <summary>
            /// All three channeling-stagger constants hold the same string,
            /// "stagger_during_channeling".
            /// </summary>
            public const string SamovilaCrinaChannelingStagger = "stagger_during_channeling";
            public const string SamovilaKalinaChannelingStagger = "stagger_during_channeling";
            public const string SamovilaIrinaChannelingStagger = "stagger_during_channeling";
            public const string SamovilaEscape = "escape";

            public const string LikhoThrowLaugh = "laugh";
            public const string LikhoThrowKnife = "short_ranged_throw";
            public const string LikhoThrowKnifeWithRecovery = "short_ranged_throw_with_recovery";
            public const string LikhoPolishKnives = "polish_knives";

            public const string Wounded = "wounded";
            public const string BigBearLightningStart = "balalightning_start";
            public const string BigBearLightningLoop = "balalightning_loop";
            public const string BigBearLightningEnd = "balalightning_end";
            public const string BigBearHealingEnd = "heal_end";
            public const string BigBearHealingStart = "heal_start";
            public const string BigBearHealingLoop = "heal_loop";
            public const string BigBearHealingStagger = "heal_stagger";

            public const string RusalkaTickleStart = "tickle_start";
            public const string RusalkaTickleLoop = "tickle_loop";
            public const string RusalkaTickleEnd = "tickle_end";
            public const string RusalkaTickleStagger = "tickle_stagger";
            public const string RusalkaTransformation = "transformation";

            /// <summary>
            /// Blink texts exist for levels 1 to 3 and idle texts for levels 1 to 4. Each is a base
            /// name plus "_level" and the digit, for example "idle_level4".
            /// </summary>
            public const string BadLuckBlinkLevel_1 = "blink_level1";
            public const string BadLuckBlinkLevel_2 = "blink_level2";
            public const string BadLuckBlinkLevel_3 = "blink_level3";
            public const string BadLuckIdleLevel_1 = "idle_level1";
            public const string BadLuckIdleLevel_2 = "idle_level2";
            public const string BadLuckIdleLevel_3 = "idle_level3";
            public const string BadLuckIdleLevel_4 = "idle_level4";
        }
        
        /// <summary>
        /// Parameter names, internal so only this assembly can read them. Ivan's are PascalCase and
        /// Bukavac's are lower case. String comparison is case-sensitive, so each name must match
        /// its parameter exactly.
        /// </summary>
        internal class AnimParameters
        {
            public const string IvanSpeedMultiplier = "SpeedMultiplier";
            public const string IvanThrowInput = "ThrowInput";
            public const string IvanDodgeInput = "DodgeInput";
            public const string IvanMeleeInput = "MeleeInput";
            public const string IvanComboInput = "ComboMelee1";
            public const string IvanSweep = "Sweep";
            public const string IvanNextMoveFire = "NextMoveFire";
            
            /// <summary>
            /// These share their texts with Animations.BukavacSpit, BukavacJump and BukavacLand.
            /// The constants here still form a separate group and can change on their own.
            /// </summary>
            public const string BukavacSpit = "spit";
            public const string BukavacJump = "jump";
            public const string BukavacLand= "land";
            public const string BukavacDeath = "death";
            
            public const string IvanDied = "IvanDied";
        }

        /// <summary>
        /// Axis and button names, each identical to its constant's name.
        /// </summary>
        internal class Input
        {
            public const string Horizontal = "Horizontal";
            public const string Vertical = "Vertical";

            public const string Melee = "Melee";
            public const string Throw = "Throw";
            public const string Dodge = "Dodge";
        }

        /// <summary>
        /// Lower snake-case entity tags. Ordinary string equality is case-sensitive, so
        /// EntityTags.Enemy ("enemy") never equals Tags.Enemy ("Enemy"), and the two groups can't
        /// stand in for each other.
        /// </summary>
        internal class EntityTags
        {
            public const string Enemy = "enemy";
            public const string Hitable = "hitable";
            public const string Collidable = "collidable";
            public const string Gap = "gap";
            public const string Jumpable = "jumpable";
            public const string Filler = "filler";
            public const string BehaviourTreeOwner = "behaviour_tree_owner";
            public const string MovingEntity = "moving_entity";
            public const string Ivan = "ivan";
            public const string IvanHammer = "ivan_hammer";
            public const string PickableObject = "pickable_object";
            public const string Spikes = "spikes";
            public const string LocalizedString = "localized_string";
            public const string SensorStartPrincess = "sensor_start_princess";
            public const string SensorStartWife = "sensor_start_wife";
            public const string SensorStartTreasure = "sensor_start_treasure";
            public const string SensorStartFirebird = "sensor_start_firebird";
            public const string SensorBossRoom = "sensor_boss_room";
            public const string SensorCombatRoom = "sensor_combat_room";
            public const string SensorRoad = "sensor_road";
            public const string SensorPromptHighlight = "sensor_prompt_higlight";
            public const string SensorPromptAction = "sensor_promp_action";
            public const string Shield = "shield";
            public const string Projectile = "projectile";
            public const string Deflect = "deflect";
            public const string HammerDeflection = "hammer_deflection";
            public const string Underground = "underground";
            public const string CombatBlocker = "combat_blocker";
            public const string Unclean = "unclean";
            public const string Human = "human";
            public const string Beast = "beast";
            public const string Magical = "magical";
            public const string Backstabed = "backstabed";
            public const string Stuhac = "stuhac";
            public const string ChortTarget = "chort_target";
            public const string LikhoRoomTag = "likho";
            public const string Boss = "boss";
        }
        
        /// <summary>
        /// Two item tags in the same lower snake-case style as EntityTags.
        /// </summary>
        internal class YagaTags
        {
            public const string MagicItem = "magic_item";
            public const string QuestItem = "quest_item";
        }
        
        /// <summary>
        /// Environment tags. "creepy_forest" contains "forest", so code matching by substring
        /// instead of equality would treat CreepyForest as Forest too.
        /// </summary>
        internal class EnvironmentTags
        {
            public const string Forest = "forest";
            public const string Farms = "farms";
            public const string CreepyForest = "creepy_forest";
            public const string Winter = "winter";
            public const string Swamp = "swamp";
        }

        /// <summary>
        /// PascalCase tag names. "Player" and "MainCamera" are tags Unity defines by default, and
        /// Camera.main finds the camera tagged "MainCamera". The remaining names must exist in the
        /// project's tag list to match anything.
        /// </summary>
        internal class Tags
        {
            public const string Enemy = "Enemy";
            public const string JumpyBoss = "JumpyBoss";
            public const string Bukavac = "Bukavac";
            public const string Player = "Player";
            public const string Projectile = "Projectile";
            public const string HeroProjectile = "HeroProjectile";
            public const string Shadows = "Shadows";
            public const string HeroHammer = "HeroHammer";
            public const string HurtboxCollider = "HurtboxCollider";
            public const string Room = "Room";
            public const string SpawnPoint = "SpawnPoint";
            public const string MainCamera = "MainCamera";
            public const string InGameCamera = "InGameCamera";
            public const string UICamera = "UICamera";
            public const string PickableObject = "PickableObject";
            public const string GameState = "GameState";
        }

        /// <summary>
        /// Names of animation events. Path is the string form of where Values lives. It can be
        /// given to YagaPropertyAttribute's string constructor and yields the same path the type
        /// constructor builds from typeof(Strings.AnimationEvents).
        /// </summary>
        public class AnimationEvents {
            /// <summary>
            /// The "+" before AnimationEvents is how .NET writes a nested type in Type.FullName; a
            /// "." there would not name the nested class. Renaming the namespace, Strings, this
            /// class or Values without editing this text leaves the path naming nothing.
            /// </summary>
            public const string Path = "yaga.code.game.Strings+AnimationEvents.Values";
            public const string Start = "Start";
            /// <summary>
            /// The constant names and their texts can differ: AnimationPeak is "Peak",
            /// LaunchProjectile is "AnimLaunchProjectile" and ScreenShake is "Screenshake". Compare
            /// through the constants.
            /// </summary>
            public const string AnimationPeak = "Peak";
            public const string Jump = "Jump";
            public const string Hurtbox = "Hurtbox";
            public const string AnticipationEnd = "AnticipationEnd";
            public const string Complete = "Complete";
            public const string Translation = "Translation";
            public const string Land = "Land";
            public const string Footstep = "Footstep";
            public const string LaunchProjectile = "AnimLaunchProjectile";
            public const string RecoveryStart = "RecoveryStart";
            public const string IsInAir = "IsInAir";
            public const string HitGround = "HitGround";
            public const string Shoot = "Shoot";
            public const string Interrupted = "Interrupted";
            public const string Colliders = "Colliders";
            public const string Flying = "Flying";
            public const string Parry = "Parry";
            public const string StartVFX = "StartVFX";
            public const string InputBuffering = "InputBuffering";
            public const string CancellableByDodge = "CancellableByDodge";
            public const string Powershot = "Powershot";
            public const string Invis = "Invis";
            public const string EnableHammer = "EnableHammer";
            public const string EnableItemHandSlot = "EnableItemHandSlot";
            public const string EnableItemHipSlot = "EnableItemHipSlot";
            public const string Half = "Half";
            public const string Parryable = "Parryable";
            public const string IsTargetting = "IsTargetting";
            public const string Deflect = "Deflect";
            public const string WhirlwindStart = "WhirlwindStart";
            public const string Underground = "Underground";
            public const string RaiseSpikes = "RaiseSpikes";
            public const string Pickup = "Pickup";
            public const string Drop = "Drop";
            public const string ScreenShake = "Screenshake";
            public const string HammerTrailEnabled = "HammerTrailEnabled";

            /// <summary>
            /// Returns the shared array below, which lists only some of the constants. A name
            /// declared above but not added to that array still works as a constant, yet is absent
            /// from anything built from Values.
            /// </summary>
            public static string[] Values
            {
                get {
                    return values;
                }
            }
            
            /// <summary>
            /// Declared after the property that returns it. This order is harmless, because the
            /// property reads the field only when called, which is after static initialization has
            /// run.
            /// </summary>
            private static string[] values = new string[]
            {
                Start,
                AnimationPeak,
                Jump,
                Hurtbox,
                AnticipationEnd,
                Complete,
                Translation,
                Land,
                Footstep,
                LaunchProjectile,
                RecoveryStart,
                IsInAir,
                HitGround,
                Shoot,
                Interrupted,
                Colliders,
                Flying,
                StartVFX,
                Invis,
                EnableHammer,
                EnableItemHandSlot,
                EnableItemHipSlot,
                Half,
                Parryable,
                IsTargetting,
                WhirlwindStart,
                Underground,
                RaiseSpikes,
                Drop,
                HammerTrailEnabled,
            };
        }
        /// <summary>
        /// Event names. The strings are the names that EventIndexModule maps to bus ids; the
        /// uint names are bus ids, each the YagaEvents id of the same meaning.
        /// </summary>
        public class Events {
            public const string PUSHBACK = "PUSHBACK";
            public const string COMBAT_MOVE_STARTED = "COMBAT_MOVE_STARTED";
            /// <summary>
            /// Each uint here is a compile-time copy of a YagaEvents constant, so MovementLock has
            /// exactly the value of YagaEvents.StartDodge. Its value can change only by editing
            /// YagaEvents; the local name just describes how the id is used.
            /// </summary>
            public const uint MovementLock = YagaEvents.StartDodge;
            public const uint MovementUnlock = YagaEvents.EndDodge;
            public const uint EntityBlockLookAt = YagaEvents.EntityBlockLookAt;
            /// <summary>
            /// InterruptableAttack and YagaEvents.SpawnDamager are the same number, so they compare
            /// equal and can't be told apart at run time.
            /// </summary>
            public const uint InterruptableAttack = YagaEvents.SpawnDamager;
            public const uint PlayGrapplingHookReturnSound = YagaEvents.IvanHookReleased;
        }
        /// <summary>
        /// Names of events that can trigger sound. Values lists all four constants. Its private
        /// setter has an empty body, so even code inside the class can't replace the list through
        /// the property.
        /// </summary>
        public class AudibleEvents {
            public const string OnHit = "OnHit";
            public const string Footstep = "Footstep";
            public const string AnimationStart = "AnimationStart";
            public const string CustomAnimationEvent = "CustomAnimationEvent";

            public static string[] Values
            {
                get => ValuesList;
                private set { }
            }

            /// <summary>
            /// Handed out by reference through Values. It is not readonly, so code inside this
            /// class could still reassign the field itself.
            /// </summary>
            private static string[] ValuesList = new[]
            {
                OnHit,
                Footstep,
                AnimationStart,
                CustomAnimationEvent
            };
        }

        /// <summary>
        /// Layer names. "Default" and "UI" are layers Unity provides out of the box; the others
        /// must be defined in the project's layer settings. Unity's LayerMask.NameToLayer returns
        /// -1 for a name it doesn't find.
        /// </summary>
        public class LayerMasks
        {
            /// <summary>
            /// Lists nine of the eleven names. HitableEnvironment and UI are declared but not in
            /// it, so anything built from Values leaves those two layers out.
            /// </summary>
            private static string[] values = new string[] 
            { 
                Environment, 
                Enemy,
                Player,
                EnvironmentGap,
                EnvironmentBox,
                Outlines,
                Default,
                Damager,
                SudiceOverlay,
            };

            public const string Environment = "Environment";
            public const string Enemy = "Enemy";
            public const string Player = "Player";
            public const string EnvironmentGap = "EnvironmentGap";
            public const string EnvironmentBox = "EnvironmentBox";
            /// <summary>
            /// The text has an underscore, "Hitable_Environment", where the constant name has none.
            /// </summary>
            public const string HitableEnvironment = "Hitable_Environment";
            public const string Outlines = "Outlines";
            public const string Default = "Default";
            public const string UI = "UI";
            public const string Damager = "Damager";
            public const string SudiceOverlay = "SudiceOverlay";
            
            public static string[] Values
            {
                get { return values; }
            }
        }

        /// <summary>
        /// Slot and attachment names used for Ivan. The Missing* strings name attachments of their
        /// own; they are ordinary non-empty texts, not markers for "nothing".
        /// </summary>
        public class IvanAnimation
        {
            /// <summary>
            /// "ivan_hammer" is also the text of EntityTags.IvanHammer, though the two groups are
            /// separate constants.
            /// </summary>
            public const string HammerSlotName = "ivan_hammer";
            public const string HammerBackwardHandleSlot = "ivan_hammer_backward_handle";
            public const string HammerBackwardHeadSlot = "ivan_hammer_backward_head";
            public const string HammerForwardHandle = "ivan_hammer_forward_handle";
            public const string HammerForwardHead = "ivan_hammer_forward_head";
            public const string HammerTopHead = "ivan_hammer_top_head";
            public const string MissingHammerAttachment = "missing_hammer";

            public const string MissingBandageAttachment = "missing_bandage";

            /// <summary>
            /// The text "front_weapon" doesn't contain "tool", so searching assets for the
            /// constant's name won't find where it is used.
            /// </summary>
            public const string ToolSlotName = "front_weapon";
            public const string ToolArmAttachment = "ivan_front_forearm";
            public const string MissingToolAttachment = "missing_tool";

            /// <summary>
            /// "ivan_front_arm" is a prefix of both BandageAttachment and NoBandageAttachment,
            /// which add "_bandaged" and "_unbandaged". A prefix match on the slot name would
            /// therefore also hit both attachments.
            /// </summary>
            public const string BandageSlotName = "ivan_front_arm";
            public const string BandageAttachment = "ivan_front_arm_bandaged";
            public const string NoBandageAttachment = "ivan_front_arm_unbandaged";

            public const string MagicItemSlotName = "magic_item";
            public const string MissingMagicItemAttachment = "missing_magic_item";
            public const string MagicItemInHandSlot = "magic_item_in_hand";

            public const string BandageBackward = "bandage_backward";
            public const string BandageDownFront = "bandage_down_front";
            public const string BandageForward = "bandage_forward";
            public const string BandageSide = "bandage_side";


        }

        /// <summary>
        /// Character names, some with spaces or an apostrophe, such as "Ivan's Shield", which must
        /// be matched exactly. Values starts with Undefined and then lists the names in an order of
        /// its own.
        /// </summary>
        public class CharacterNames
        {
            public const string Undefined = "Undefined";
            public const string Ivan = "Ivan";
            public const string Vodyanoy = "Vodyanoy";
            public const string Bukavac = "Bukavac";
            public const string Bagiennik = "Bagiennik";
            public const string Rusalka = "Rusalka";
            public const string Nocnitsa = "Nocnitsa";
            public const string KrivomjeriDaggers = "Krivomjeri Daggers";
            public const string KrivomjeriCandles = "Krivomjeri Candles";
            public const string OgnikHeadCharging = "Ognik Head Charging";
            public const string OgnikHeadScreaming = "Ognik Head Screaming";
            public const string OgnikHands = "Ognik Hands";
            public const string SpikesMushroom = "Spikes Mushroom";
            public const string PoisonMushroom = "Poison Mushroom";
            public const string Spawner = "Spawner";
            public const string Swarmer = "Swarmer";
            public const string SwarmerFriendlyFireOn = "Swarmer_Friendly_Fire_On";
            public const string SwarmerFriendlyFireOff = "Swarmer_Friendly_Fire_Off";
            public const string Psoglav = "Psoglav";

            public const string VodyanoyInvisible = "Vodyanoy Invisible";
            public const string TestMelee = "TestMelee";
            public const string TestMeleeHeavy = "TestMeleeHeavy";
            public const string TestRanged = "TestRanged";
            public const string TestRangedHeavy = "TestRangedHeavy";
            public const string TestSpawner = "TestSpawner";
            public const string TestSwarmer = "TestSwarmer";
            public const string TestDummy = "TestDummy";
            public const string GiantHen = "GiantHen";
            public const string VodyanoyKidGreen = "Vodyanoy Kid Green";
            public const string VodyanoyKidPink = "Vodyanoy Kid Pink";
            public const string VodyanoyKidYellow = "Vodyanoy Kid Yellow";
            public const string VodyanoyMama = "Vodyanoy Mama";
            public const string VodyanoyHeavy = "Vodyanoy Heavy";
            public const string IvanShield = "Ivan's Shield";
            public const string VodyanoyFriend = "VodyanoyFriend";
            public const string Fly = "Fly";
            public const string NightingaleRobber = "NightingaleRobber";
            public const string Merchant = "Merchant";
            public const string Priest = "Priest";
            public const string Undertaker = "Undertaker";
            public const string Widow = "Widow";
            public const string PerunAltar = "Perun Altar";
            public const string OldTree = "OldTree";
            public const string Vodnik = "Vodnik";
            public const string TNT = "TNT";
            public const string VodyanoyBoss = "VodyanoyBoss";
            public const string VodyanoyMamaBoss = "VodyanoyMamaBoss";
            public const string StationaryTurret = "StationaryTurret";
            public const string Circle = "Circle";
            public const string IvanEnemy = "IvanEnemy";
            public const string Poludnica = "Poludnica";
            public const string Polevik = "Polevik";
            public const string PolevikBoss = "PolevikBoss";
            public const string PolevikMinion = "PolevikMinion";
            public const string KikimoraSpikes = "KikimoraSpikes";
            public const string KikimoraPoison = "KikimoraPoison";
            public const string KikimoraSlow = "KikimoraSlow";
            public const string Nuzdha = "Nuzdha";
            public const string Koschei = "Koschei";
            public const string Wolf = "Wolf";
            public const string Boar = "Boar";
            public const string Bear = "Bear";
            public const string PsoglavWife = "PsoglavWife";
            public const string WinterWolf = "WinterWolf";
            public const string PolevikHurler = "PolevikHurler";
            public const string StuhacPummeler = "StuhacPummeler";
            public const string StuhacWindcaller = "StuhacWindcaller";
            public const string StuhacHound = "StuhacHound";
            public const string FrostSprite = "FrostSprite";
            public const string Morozko = "Morozko";
            public const string StuhacBoss = "StuhacBoss";
            public const string Chort = "Chort";
            public const string BanditMelee = "BanditMelee";
            public const string BanditRanged = "BanditRanged";
            public const string Striga = "Striga";
            public const string Drekavak = "Drekavak";
            public const string SamovilaIrina = "SamovilaIrina";
            public const string SamovilaKalina = "SamovilaKalina";
            public const string SamovilaCrina = "SamovilaCrina";
            public const string Likho = "Likho";
            public const string IceSharedFriend = "IceSharedFriend";
            public const string KrivomjeriFriend = "KrivomjeriFriend";
            public const string OgnikHandsFriend = "OgnikHandsFriend";
            public const string OgnikHeadChargingFriend = "OgnikHeadChargingFriend";
            public const string WaterBukavac = "WaterBukavac";
            public const string BigBear = "BigBear";
            public const string DeadBigBear = "DeadBigBear";

            /// <summary>
            /// Returns NamesList. Because the private setter has an empty body, an assignment to
            /// Values inside the class compiles but is ignored, and reads keep returning the same
            /// array.
            /// </summary>
            public static string[] Values
            {
                get => NamesList;
                private set { }
            }

            /// <summary>
            /// The blank line inside the initializer only separates the source; the array is one
            /// flat list, and indexes run straight through it.
            /// </summary>
            private static string[] NamesList = new[]
            {
                Undefined,
                Ivan,
                Vodyanoy,
                Bukavac,
                Bagiennik,
                Rusalka,
                Nocnitsa,
                KrivomjeriDaggers,
                KrivomjeriCandles,
                OgnikHeadCharging,
                OgnikHeadScreaming,
                OgnikHands,
                SpikesMushroom,
                PoisonMushroom,
                Spawner,
                Swarmer,
                SwarmerFriendlyFireOn,
                SwarmerFriendlyFireOff,
                Psoglav,

                VodyanoyInvisible,
                TestMelee,
                TestMeleeHeavy,
                TestRanged,
                TestRangedHeavy,
                TestSpawner,
                TestSwarmer,
                TestDummy,
                GiantHen,
                VodyanoyKidGreen,
                VodyanoyKidPink,
                VodyanoyKidYellow,
                VodyanoyMama,
                VodyanoyHeavy,
                StationaryTurret,
                IvanShield,
                VodyanoyFriend,
                NightingaleRobber,
                Merchant,
                Priest,
                PerunAltar,
                OldTree,
                Widow,
                Undertaker,
                Vodnik,
                TNT,
                Fly,
                VodyanoyBoss,
                VodyanoyMamaBoss,
                Circle,
                IvanEnemy,
                Polevik,
                Poludnica,
                PolevikBoss,
                PolevikMinion,
                KikimoraSpikes,
                KikimoraPoison,
                KikimoraSlow,
                Nuzdha,
                Koschei,
                Wolf,
                Boar,
                Bear,
                PsoglavWife,
                WinterWolf,
                PolevikHurler,
                StuhacPummeler,
                StuhacWindcaller,
                StuhacHound,
                FrostSprite,
                Morozko,
                StuhacBoss,
                Chort,
                BanditMelee,
                BanditRanged,
                Striga,
                Drekavak,
                SamovilaIrina,
                SamovilaKalina,
                SamovilaCrina,
                Likho,
                IceSharedFriend,
                KrivomjeriFriend,
                OgnikHandsFriend,
                OgnikHeadChargingFriend,
                WaterBukavac,
                BigBear,
                DeadBigBear,
            };
        }

        /// <summary>
        /// Names of debug and utility actions, some with spaces such as "Take Screenshot". There is
        /// no Values list.
        /// </summary>
        public class UserActionSet
        {
            public const string TakeScreenshot = "Take Screenshot";
            public const string GodMode = "GodMode";
            public const string Restart = "Restart";
            public const string OneHitOneKill = "One Hit One Kill";
            public const string Speedy = "Speedy";
        }

        /// <summary>
        /// UI action names. Most texts equal their constant names, but the trigger and bumper names
        /// are abbreviated: RightTrigger is "RT", LeftTrigger "LT", RightButton "RB" and LeftButton
        /// "LB". WorldTake is "Take".
        /// </summary>
        public class UIInteractionsSet
        {
            public const string MenuUp = "MenuUp";
            public const string MenuDown = "MenuDown";
            public const string MenuLeft = "MenuLeft";
            public const string MenuRight = "MenuRight";
            public const string RightMenuUp = "RightMenuUp";
            public const string RightMenuDown = "RightMenuDown";
            public const string RightMenuLeft = "RightMenuLeft";
            public const string RightMenuRight = "RightMenuRight";
            public const string AButton = "AButton";
            public const string BButton = "BButton";
            public const string XButton = "XButton";
            public const string YButton = "YButton";
            public const string Dialogue0 = "Dialogue0";
            public const string Dialogue1 = "Dialogue1";
            public const string Dialogue2 = "Dialogue2";
            public const string Dialogue3 = "Dialogue3";
            public const string WorldTake = "Take";
            public const string RadialMenuOpen = "RadialMenuOpen";
            public const string QuickActionOpen = "QuickActionOpen";
            public const string Minimap = "Minimap";
            public const string CharacterScreen = "CharacterScreen";
            public const string Menu = "Menu";
            public const string AxisHorizontal = "AxisHorizontal";
            public const string AxisVertical = "AxisVertical";
            public const string LeftStickHorizontalselection = "LeftStickHorizontalselection";
            public const string MagicItemMenu = "MagicItemMenu";
            public const string SecondaryWeaponMenu = "SecondaryWeaponMenu";
            public const string RightTrigger = "RT";
            public const string LeftTrigger = "LT";
            public const string RightButton = "RB";
            public const string LeftButton = "LB";
            public const string SkipCutscene = "SkipCutscene";
            public const string CharacterScreenMFi = "CharacterScreenMFi";

            /// <summary>
            /// Returns the shared array below, not a copy.
            /// </summary>
            public static string[] Values
            {
                get { return values; }
            }

            /// <summary>
            /// Holds every constant except the four RightMenu names. Those are usable as constants
            /// but are not offered through Values.
            /// </summary>
            private static string[] values = new string[]
            {
                MenuUp,
                MenuDown,
                MenuLeft,
                MenuRight,

                AButton,
                BButton,
                XButton,
                YButton,

                Dialogue0,
                Dialogue1,
                Dialogue2,
                Dialogue3,

                WorldTake,
                RadialMenuOpen,
                QuickActionOpen,
                Minimap,
                CharacterScreen,
                Menu,
                AxisHorizontal,
                AxisVertical,
                LeftStickHorizontalselection,
                MagicItemMenu,
                SecondaryWeaponMenu,
                RightTrigger,
                LeftTrigger,
                RightButton,
                LeftButton,
                SkipCutscene,
                CharacterScreenMFi,
            };
        }

        /// <summary>
        /// Ivan's action names, some with spaces, such as "Move Horizontally". These texts must
        /// match the configured action names exactly.
        /// </summary>
        public class IvanActionSet
        {
            public const string Undefined = "Undefined";
            public const string MoveHorizontally = "Move Horizontally";
            public const string MoveVertically = "Move Vertically";
            public const string Melee = "Melee";
            public const string Ranged = "Ranged";
            public const string Item = "Item";
            public const string Dodge = "Dodge";
            public const string Drink = "Drink";
            public const string Take = "Take";
            public const string SecondaryAttack = "SecondaryAttack";
            public const string CallSavior = "CallSavior";
            public const string Block = "Block";

            public static string[] Values
            {
                get => NamesList;
                private set { }
            }

            /// <summary>
            /// Holds every constant except Drink. The order differs from the declarations: Item
            /// comes after SecondaryAttack here.
            /// </summary>
            private static string[] NamesList = new[]
            {
                Undefined,
                MoveHorizontally,
                MoveVertically,
                Melee,
                Ranged,
                Dodge,
                Take,
                SecondaryAttack,
                Item,
                CallSavior,
                Block,
            };
        }
        
        /// <summary>
        /// Spawn point names; each text equals its constant's name.
        /// </summary>
        public class SpawnPoints
        {
            public const string LevelStart = "LevelStart";
            public const string ThroneRoomKing = "ThroneRoomKing";
            public const string ThroneRoomDoorInside = "ThroneRoomDoorInside";
            public const string IvanHouseStart = "IvanHouseStart";
            public const string IvanHouseDoorInside = "IvanHouseDoorInside";
            public const string IvanHouseDoorOutside = "IvanHouseDoorOutside";
            public const string TutorialStart = "TutorialStart";
            public const string TutorialForest = "TutorialForest";
            public const string VillageCastleDoor = "VillageCastleDoor";
            public const string VillageCrossroads = "VillageCrossroads";
            public const string YagaHutDoorInside = "YagaHutDoorInside";
            public const string YagaHutDoorOutside = "YagaHutDoorOutside";
            public const string MariaMorevnaSpawnPoint = "MariaMorevnaSpawnPoint";
            public const string CaveFrozenMountainsInside = "CaveFrozenMountainsInside";
            public const string CaveFrozenMountainsOutside = "CaveFrozenMountainsOutside";
            public const string WeddingEnding = "WeddingEnding";
            public const string EndgameTapestry = "EndgameTapestry";
            public const string LikhoAmbushSpawnPoint = "LikhoAmbushSpawnPoint";
            public const string FountainOfLifeSpawnPoint = "FountainOfLifeSpawnPoint";
            public const string FountainOfNoLifeSpawnPoint = "FountainOfNoLifeSpawnPoint";
            public const string GoldenAppleTreeSpawnPoint = "GoldenAppleTreeSpawnPoint";
            public const string GoldenAppleNoTreeSpawnPoint = "GoldenAppleNoTreeSpawnPoint";

            public static string[] Values
            {
                get { return values; }
            }

            /// <summary>
            /// Lists all 22 spawn points in declaration order, so index i here matches the i-th
            /// constant above. Keep both in step when adding or reordering.
            /// </summary>
            private static string[] values = new string[]
            {
                LevelStart,
                ThroneRoomKing,
                ThroneRoomDoorInside,
                IvanHouseStart,
                IvanHouseDoorInside,
                IvanHouseDoorOutside,
                TutorialStart,
                TutorialForest,
                VillageCastleDoor,
                VillageCrossroads,
                YagaHutDoorInside,
                YagaHutDoorOutside,
                MariaMorevnaSpawnPoint,
                CaveFrozenMountainsInside,
                CaveFrozenMountainsOutside,
                WeddingEnding,
                EndgameTapestry,
                LikhoAmbushSpawnPoint,
                FountainOfLifeSpawnPoint,
                FountainOfNoLifeSpawnPoint,
                GoldenAppleTreeSpawnPoint,
                GoldenAppleNoTreeSpawnPoint,
            };
        }

        /// <summary>
        /// Language codes in two-letter form, with a region suffix where a variant is meant (zh-CN
        /// versus zh-TW, and pt-BR). Only English also has a display name here.
        /// </summary>
        public class Language
        {
            public const string EnglishName = "English";
            public const string EnglishCode = "en";
            public const string ArabicCode = "ar";
            public const string ChineseSimplifiedCode = "zh-CN";
            public const string ChineseTraditionalCode = "zh-TW";
            public const string JapaneseCode = "ja";
            public const string KoreanCode = "ko";
            public const string NetherlandsCode = "nl";
            public const string PolishCode = "pl";
            public const string PortugueseBrazilCode = "pt-BR";
            public const string TurkishCode = "tr";
        }

        /// <summary>
        /// Combat move names. The text doesn't always follow the constant's name. Some use spaces,
        /// such as "Vodyanoy Kid Fart", and several spell words differently from their constants.
        /// Compare through the constant, never through a string written from its name.
        /// </summary>
        public class CombatMoveNames
        {
            public const string Undefined = "Undefined";
            public const string IvanDodge = "IvanDodge";
            public const string BukavacJump = "BukavacJump";
            public const string BukavacRanged = "BukavacRanged";
            public const string BukavacEscape = "BukavacEscape";
            public const string BukavacYieldFailure = "BukavacYieldFailure";
            public const string BukavacSaviorRanged = "BukavacSaviorRanged";
            public const string BukavacSaviorLand = "BukavacSaviorLand";
            public const string IvanMeleeRanged = "IvanMeleeRanged";
            public const string IvanMeleeInstant1 = "IvanMeleeInstant1";
            public const string IvanMeleeInstant2 = "IvanMeleeInstant2";
            public const string IvanMeleeInstant3 = "IvanMeleeInstant3";
            public const string IvanMeleCharged = "IvanMeleeCharged";
            public const string IvanMeleeHammerless1 = "IvanMeleeHammerless1";
            public const string IvanMeleeHammerless2 = "IvanMeleeHammerless2";
            public const string IvanMeleeHammerless3 = "IvanMeleeHammerless3";
            public const string IvanMeleeHammerlessCharged = "IvanMeleeHammerlessCharged";
            public const string IvanMeleeTired = "IvanMeleeTired";
            public const string IvanMagicComb = "IvanMagicComb";
            public const string IvanMine = "IvanMine";
            public const string IvanForge = "IvanForge";
            public const string IvanForgeAnvil = "IvanForgeAnvil";
            public const string IvanBearDash = "IvanBearDash";
            public const string IvanRanged = "IvanRanged";
            public const string IvanRangedCharged = "IvanRangedCharged";
            public const string IvanDodgeCharged = "IvanDodgeCharged";
            public const string IvanChangeFormFly = "IvanChangeFormFly";
            public const string IvanThrowObject = "IvanThrowObject";
            public const string IvanRevive = "IvanRevive";
            public const string IvanWakeUp = "IvanWakeUp";
            public const string IvanDigg = "IvanDigg";
            public const string IvanGainTool = "IvanGainTool";
            public const string IvanMagicTowel = "IvanMagicTowel";
            public const string IvanEvilEye = "IvanEvilEye";
            public const string IvanMagicCross = "IvanMagicCross";
            public const string IvanMagicSpringWater = "IvanMagicSpringWater";
            public const string IvanSecondaryBearClaw = "IvanSecondaryBearClaw";
            public const string IvanSecondaryShield = "IvanSecondaryShield";
            public const string IvanSecondaryWoodenClub = "IvanSecondsaryWoodenClub";
            public const string IvanSecondaryScythe = "IvanSecondaryScythe";
            public const string IvanSecondaryScytheWhirlwind = "IvanSecondaryScytheWhirlwind";
            public const string IvanSecondaryCross = "IvanSecondaryCross";
            public const string IvanSecondaryBroom = "IvanSecondaryBroom";
            public const string IvanItemSpikes = "IvanItemSpikes";
            public const string IvanItemWeakenAll = "IvamItemWeakenAll";
            public const string IvanItemWaterOfLife = "IvanItemWaterOfLife";
            public const string IvanItemWine = "IvanItemWine";
            public const string IvanItemTuica = "IvanItemTuica";
            public const string IvanItemConvertNearest = "IvanItemConvertNearest";
            public const string IvanItemBlindingFlash = "IvanItemBlindingFlash";
            public const string IvanItemDamageForHealth = "IvanItemDamageForHealth";
            public const string IvanItemSpawnFriendlyUnit = "IvanItemSpawnFriendlyUnit";
            public const string IvanMagicSpawnFriendlyIceShard = "IvanMagicSpawnFriendlyIceShard";
            public const string IvanMagicFingerBone = "IvanMagicFingerBone";
            public const string IvanItemSlowTime = "IvanItemSlowTime";
            public const string IvanItemInvisibility = "IvanItemInvisibility";
            public const string IvanItemBearTrap = "IvanItemBearTrap";
            public const string IvanItemFourLeafClover = "IvanItemFourLeafClover";
            public const string IvanItemBread = "IvanItemBread";
            public const string IvanItemBitcoin = "IvanItemBitcoin";
            public const string IvanItemBodyParts = "IvanItemBodyParts";
            public const string IvanItemBukavac = "IvanItemBukavac";
            public const string IvanItemWaterBukavac = "IvanItemWaterBukavac";
            public const string IvanItemRusalka = "IvanItemRusalka";
            public const string IvanItemBigBear = "IvanItemBigBear";
            public const string IvanItemGiantHen = "IvanItemGiantHen";
            public const string IvanItemPerunHorn = "IvanItemPerunHorn";
            public const string IvanItemChernobogIdol = "IvanItemChernobogIdol";
            public const string IvanItemSvarogIdol = "IvanItemSvarogIdol";
            public const string IvanItemFiveLeafClover = "IvanItemFiveLeafClover";
            public const string MinionRanged = "MinionRanged";
            public const string MinionTaunt = "MinionTaunt";
            public const string MinionRangedHeavy = "MinionRangedHeavy";
            public const string MinionMelee = "MinionMelee";
            public const string MinionMeleeHeavy = "MinionMeleeHeavy";
            public const string MinionDash = "MinionDash";
            public const string MinionConeAttack = "MinionConeAttack";
            public const string SpawnMinion = "SpawnMinion";
            public const string Explosion = "Explosion";
            public const string GiantHenMelee = "GiantHenMelee";
            public const string GiantHenStomp = "GiantHenStomp";
            public const string GiantHenAppearStomp = "GiantHenAppearStomp";
            public const string GiantHenEscape = "GiantHenEscape";
            /// <summary>
            /// From here the Vodyanoy, Psoglav, Vodnik and many later moves use spaced, title-cased
            /// text. Others, such as VodyanoyMamaBurp and VodyanoyMelee, do not, and both styles
            /// sit together in Values.
            /// </summary>
            public const string VodyanoyKidFart = "Vodyanoy Kid Fart";
            public const string VodyanoyKidPerfume = "Vodyanoy Kid Perfume";
            public const string VodyanoyKidPush = "Vodyanoy Kid Push";
            public const string VodyanoyKidHide = "Vodyanoy Kid Hide";
            public const string VodyanoyMamaSeduce = "Vodyanoy Mama Seduce";
            public const string VodyanoyMamaMelee = "Vodyanoy Mama Melee";
            public const string VodyanoyMamaPuddle = "Vodyanoy Mama Puddle";
            public const string VodyanoyMamaBurp = "VodyanoyMamaBurp";
            public const string VodyanoyMamaSpawn = "Vodyanoy Mama Spawn";
            public const string VodyanoyMamaSummonKids = "Vodyanoy Mama Summon Kids";
            public const string VodyanoyHeavyMelee = "Vodyanoy Heavy Melee";
            public const string VodyanoyHeavyMeleePower = "Vodyanoy Heaver Melee Power";
            public const string VodyanoyHeavyBash = "Vodyanoy Heavy Bash";
            public const string VodyanoyHeavyStunned = "Vodyanoy Heavy Stunned";
            public const string VodyanoyMelee = "VodyanoyMelee";
            public const string VodyanoyFriendlyMelee = "VodyanoyFriendlyMelee";
            /// <summary>
            /// PsoglavMelee and PsoglavDash carry "Husband" in their text, though not in their
            /// names.
            /// </summary>
            public const string PsoglavMelee = "Psoglav Husband Melee";
            public const string PsoglavDash = "Psoglav Husband Dash";
            public const string VodnikChant = "Vodnik Chant";
            public const string VodnikHealing = "Vodnik Healing";
            public const string VodnikTeleport = "Vodnik Teleport";
            public const string VodnikRanged = "Vodnik Ranged";
            public const string VodnikRangedAOE = "Vodnik Ranged AOE";
            public const string VodyanoyHeavyBossMelee = "Vodyanoy Heavy Boss Melee";
            public const string VodyanoyHeavyBossPower = "Vodyanoy Heavey Boss Power";
            public const string VodyanoyHeavyBossBash = "Vodyanoy Heavy Boss Bash";
            public const string VodyanoyMamaBossSeduce = "Vodyanoy Mama Boss Seduce";
            public const string VodyanoyMamaBossMelee = "Vodyanoy Mama Boss Melee";
            public const string VodyanoyMamaBossPuddle = "Vodyanoy Mama Boss Puddle";
            public const string VodyanoyMamaBossBurp = "Vodyanoy Mama Boss Burp";
            public const string VodyanoyMamaBossSpawn = "Vodyanoy Mama Boss Spawn";
            public const string VodyanoyMamaBossSummonKids = "Vodyanoy Mama Boss Summon Kids";
            public const string MinionSmarterMelee = "Minion Smarter Melee";
            public const string MinioinSmartParry = "Minion Smart Parry";
            public const string TurrentRanged = "Turrent Ranged";
            public const string IvanSecondaryGrapplingHook = "Ivan Secondary Grappling Hook";
            public const string IvanSecondaryShovel = "Ivan Secondary Shovel";
            public const string NocnitsaDrainLife = "Nocnitsa Drain Life";
            public const string NocnitsaScream = "Nocnitsa Scream";
            public const string KrivomjeriDash = "Krivomjeri Dash";
            public const string KrivomjeriRanged = "Krivomjeri Ranged";
            public const string KrivomjeriAOE = "Krivomjeri AOE";
            public const string KrivomjeriMelee = "KrivomjeriMelee";
            public const string OgnikHeadCharge = "Ognik Head Charge";
            public const string OgnikHeadScream = "Ognik Head Scream";
            public const string OgnikHandsMelee = "Ognik Hands Melee";
            public const string OgnikHandsWhirlwind = "Ognik Hands Whirlwind";
            public const string OgnikLadySummon = "Ognik Lady Summon";
            public const string PoisonMushroomCloud = "Poison Mushroom Cloud";
            public const string SpikesMushroomThrow = "Spikes Mushroom Throw";
            public const string Staggered = "Staggered";
            public const string IvanBlock = "IvanBlock";
            public const string Disarm = "Disarm";
            public const string IvanShieldDash = "Ivan Shield Dash";
            public const string NightingaleArrowCage = "Nightingale Arrow Cage";
            public const string NightingaleArrowShower = "Nightingale Arrow Shower";
            public const string NightingaleGuidedArrows = "Nightingale Guided Arrows";
            public const string NightingaleThrowSatchel = "Nightingale Throw Satchel";
            public const string NightingaleThrowKnives = "Nightingale Throw Knives";
            public const string NightingaleTeleport = "Nightingale Teleport";
            public const string NightingaleAmbush = "Nightingale Ambush";
            public const string NightingaleWhistle = "Nightingale Whistle";
            public const string PolevikDash = "Polevik Dash";
            public const string PolevikMelee = "Polevik Melee";
            public const string PoludnicaBoilingPitcher = "Poludnica Boiling Pitcher";
            public const string StaggerWithPitcher = "Stagger With Pitcher";
            public const string PoludnicaSummonSkyBeam = "Poludnica Summon Sky Beam";
            public const string PoludnicaSummonMirror = "Poludnica Summon Mirror";
            public const string PoludnicaDash = "Poludnica Dash";
            public const string PoludnicaAnger = "Poludnica Anger";
            public const string PolevikBossDash = "Polevik Boss Dash";
            public const string PolevikBossSickleDash = "Polevik Boss Sickle Dash";
            public const string PolevikBossRanged = "Polevik Boss Ranged";
            public const string PolevikBossMelee = "Polevik Boss Melee"; 
            public const string PolevikBossStagger = "Polevik Boss Stagger"; 
            public const string PolevikBossAnger = "Polevik Boss Anger"; 
            public const string KikimoraMelee = "KikimoraMelee";
            public const string KikimoraCharge = "KikimoraCharge";
            public const string KikimoraChargeBoss = "KikimoraChargeBoss";
            public const string KikimoraRangedSpikes = "KikimoraRangedSpikes";
            public const string KikimoraRangedSpikesCharged = "KikimoraRangedSpikesCharged";
            public const string KikimoraRangedPoison = "KikimoraRangedPoison";
            public const string KikimoraRangedPoisonCharged = "KikimoraRangedPoisonCharged";
            public const string KikimoraRangedSlow = "KikimoraRangedSlow";
            public const string KikimoraRangedSlowCharged = "KikimoraRangedSlowCharged";
            public const string KoscheiDancingWeaponMelee = "KoscheiDancingWeaponMelees";
            public const string KoscheiHorseCharge = "KoscheiHorseCharge";
            public const string KoscheiSpawnWeapons = "KoscheiSpawnWeapons";
            public const string KoscheiTeleportToClosestWeapon = "KoscheiTeleportToClosestWeapon";
            public const string KoscheiTeleportToFurthestWeapon = "KoscheiTeleportToFurthestWeapon";
            public const string KoscheiMeleeShortSword = "KoscheiMeleeShortSword";
            public const string KoscheiMeleeLongSword = "KoscheiMeleeLongSword";
            public const string KoscheiMeleeMace = "KoscheiMeleeMace";
            public const string KoscheiMeleeAxe = "KoscheiMeleeAxe";
            public const string WolfBite = "WolfBite";
            public const string WolfRegeneration = "WolfRegeneration";
            public const string BearAttack = "BearAttack";
            public const string BearRegeneration = "BearRegeneration";
            public const string BoarRanged = "BoarRanged";
            public const string BoarDash = "BoarDash";
            public const string PsoglavWifeSpawnHelp = "PsoglavWifeSpawnHelp";
            public const string PsoglavWifeThrowSteak = "PsoglavWifeThrowSteak";
            public const string WinterWolfBite = "WinterWolfBite";
            public const string WinterWolfHowl = "WinterWolfHowl";
            public const string PolevikHurlerRanged = "PolevikHurlerRanged";
            public const string PolevikHurlerMelee = "PolevikHurlerMelee";
            public const string StuhacPummelerMelee = "StuhacPummelerMelee";
            public const string StuhacPummelerRanged = "StuhacPummelerRanged";
            /// <summary>
            /// Block is "Block", a different string from IvanBlock ("IvanBlock"), so the two moves
            /// stay distinct.
            /// </summary>
            public const string Block = "Block";
            public const string StuhacWindcallerSpawnSpikes = "StuhacWindcallerSpawnSpikes";
            public const string StuhacWindcallerSpawnTornado = "StuhacWindcallerSpawnTornado";
            public const string StuhacTornadoDeath = "StuhacTornadoDeath";
            public const string StuhacWindcallerDash = "StuhacWindcallerDash";
            public const string StuhacHoundBite = "StuhacHoundBite";
            public const string MorozkoMelee = "MorozkoMelee";
            public const string MorozkoBreatheIn = "MorozkoBreathIn";
            public const string MorozkoBreatheOut = "MorozkoBreathOut";
            public const string MorozkoSpawnSpikes = "MorozkoSpawnSpikes";
            public const string MorozkoSpawnSprites = "MorozkoSpawnSprites";
            public const string StuhacBossBolts = "StuhacBossBolts";
            public const string StuhacBossSpawnSpikes = "StuhacBossSpawnSpikes";
            public const string StuhacBossWind = "StuhacBossWind";
            public const string StuhacBossIceShatter = "StuhacBossIceShatter";
            public const string ChortRanged = "ChortRanged";
            public const string ChortMelee = "ChortMelee";
            public const string ChortHeal = "ChortHeal";
            public const string ChortStenchOfEvil = "ChortStenchOfEvil";
            public const string BanditMelee = "BanditMelee";
            public const string BanditRanged = "BanditRanged";
            public const string StrigaTalonsDash = "StrigaTalonsDash";
            public const string StrigaScream = "StrigaScream";
            public const string StrigaDashCloser = "StrigaDashCloser";
            public const string StrigaDashAway = "StrigaDashAway";
            public const string FetchEnemy = "FetchEnemy";
            public const string DrekavakMelee = "DrekavakMelee";
            public const string DrekavakHeavy = "DrekavakHeavy";
            public const string DrekavakRanged = "DrekavakRanged";
            public const string SamovilaIrinaFlame = "SamovilaIrinaFlame";
            public const string SamovilaIrinaChanneling = "SamovilaIrinaChanneling";
            public const string SamovilaKalinaFirebolts = "SamovilaKalinaFirebolts";
            public const string SamovilaKalinaChanneling = "SamovilaKalinaChanneling";
            public const string SamovilaCrinaButterflies = "SamovilaCrinaButterflies";
            public const string SamovilaCrinaChanneling = "SamovilaCrinaChanneling";
            public const string SamovilaCrinaGeyser = "SamovilaCrinaGeyser";
            public const string SamovilaIrinaDash = "SamovilaIrinaDash";
            public const string SamovilaCrinaDash = "SamovilaCrinaDash";
            public const string SamovilaKalinaDash = "SamovilaKalinaDash";
            public const string SamovilaEscape = "SamovilaEscape";
            public const string LikhoMelee = "LikhoMelee";
            public const string LikhoRangedNormal = "LikhoRangedNormal";
            public const string LikhoRangedMultiple = "LikhoRangedMultiple";
            public const string LikhoBuffSelf = "LikhoBuffSelf";
            public const string WaterBukavacJump = "WaterBukavacJump";
            public const string WaterBukavacRanged = "WaterBukavacRanged";
            public const string WaterBukavacFriendlyRanged = "WaterBukavacFriendlyRanged";
            public const string WaterBukavacMelee = "WaterBukavacMelee";
            public const string WaterBukavacEscape = "WaterBukavacEscape";
            public const string WaterBukavacSaviorRanged = "WaterBukavacSaviorRanged";
            public const string WaterBukavacSaviorLand = "WaterBukavacSaviorLand";
            public const string WaterBukavacYieldFailure = "WaterBukavacYieldFailure";

            public const string BigBearBalalaikaSong = "BigBearBalalaikaSong";
            public const string BigBearBalalaikaStrum = "BigBearBalalaikaStrum";
            public const string BigBearBalalaikaKnock = "BigBearBalalaikaKnock";
            public const string Balalightning = "Balalightning";
            public const string FriendlyBalalightning = "FriendlyBalalightning";
            public const string BigBearStagger = "BigBearStagger";
            public const string BigBearFriendlyBalalaikaStrum = "BigBearFriendlyBalalaikaStrum";
            public const string BigBearSaviorAppear = "BigBearSaviorAppear";
            public const string BigBearSaviorDisappear = "BigBearSaviorDisappear";

            public const string BigBearCreepyBalalaikaSong = "BigBearCreepyBalalaikaSong";
            public const string BigBearCreepyBalalaikaStrum = "BigBearCreepyBalalaikaStrum";
            public const string BigBearCreepyBalalaikaKnock = "BigBearCreepyBalalaikaKnock";
            public const string CreepyBalalightning = "CreepyBalalightning";

            public const string BossYieldSuccess = "BossYieldSuccess";
            public const string BossYieldFailure = "BossYieldFailure";

            public const string RusalkaMelee = "RusalkaMelee";
            public const string RusalkaBouquetThrow = "RusalkaBouquetThrow";
            public const string RusalkaTickle = "RusalkaTickle";
            public const string RusalkaTeleport = "RusalkaTeleport";

            public const string RusalkaFriendlyMelee = "RusalkaFriendlyMelee";
            public const string RusalkaFriendlyBouquetThrow = "RusalkaFriendlyBouquetThrow";
            public const string RusalkaFriendlyAppear = "RusalkaFriendlyAppear";
            public const string RusalkaFriendlyEscape = "RusalkaFriendlyEscape";

            public const string BagiennikRanged = "BagiennikRanged";
            public const string FrostSpritePushback = "FrostSpritePushback";
            public const string StuhacWindcallerBolt = "StuhacWindcallerBolt";

            public const string StuhacWindcallerDashTowards = "StuhacWindcallerDashTowards";
            public const string KikimoraBossRangedNormal = "KikimoraBossRangedNormal";
            public const string KikimoraBossRangedCharged = "KikimoraBossRangedCharged";

            /// <summary>
            /// Returns NamesList. This is the array that YagaPropertyAttribute names when built
            /// from typeof(Strings.CombatMoveNames) with the default field name.
            /// </summary>
            public static string[] Values
            {
                get => NamesList;
                private set { }
            }

            /// <summary>
            /// Starts with Undefined, then the Vodyanoy Mama boss moves, then the rest, roughly
            /// grouped by character. The order isn't declaration order, so an index here doesn't
            /// line up with a constant's position above.
            /// </summary>
            private static string[] NamesList = new[]
            {
                Undefined,
                VodyanoyMamaBossBurp,
                VodyanoyMamaBossMelee,
                VodyanoyMamaBossPuddle,
                VodyanoyMamaBossSeduce,
                VodyanoyMamaBossSummonKids,
                VodyanoyMamaBossSpawn,
                IvanDodge,
                BukavacJump,
                BukavacRanged,
                BukavacEscape,
                BukavacSaviorRanged,
                BukavacSaviorLand,
                BukavacYieldFailure,
                IvanMeleeRanged,
                IvanMeleeInstant1,
                IvanMeleeInstant2,
                IvanMeleeInstant3,
                IvanMeleCharged,
                IvanMeleeHammerless1,
                IvanMeleeHammerless2,
                IvanMeleeHammerless3,
                IvanMeleeHammerlessCharged,
                IvanMeleeTired,
                IvanMagicComb,
                IvanMine,
                IvanForge,
                IvanForgeAnvil,
                IvanBearDash,
                IvanRanged,
                IvanChangeFormFly,
                IvanRangedCharged,
                IvanDodgeCharged,
                IvanThrowObject,
                IvanRevive,
                IvanWakeUp,
                IvanGainTool,
                IvanMagicTowel,
                IvanEvilEye,
                IvanMagicCross,
                IvanMagicSpringWater,
                IvanSecondaryBearClaw,
                IvanSecondaryShield,
                IvanSecondaryWoodenClub,
                IvanSecondaryScythe,
                IvanSecondaryScytheWhirlwind,
                IvanSecondaryCross,
                IvanSecondaryBroom,
                IvanItemSpikes,
                IvanItemWeakenAll,
                IvanItemWaterOfLife,
                IvanItemWine,
                IvanItemTuica,
                IvanItemConvertNearest,
                IvanItemBlindingFlash,
                IvanItemDamageForHealth,
                IvanItemSpawnFriendlyUnit,
                IvanMagicSpawnFriendlyIceShard,
                IvanMagicFingerBone,
                IvanItemSlowTime,
                IvanItemInvisibility,
                IvanItemBearTrap,
                IvanItemFourLeafClover,
                IvanItemBread,
                IvanItemBitcoin,
                IvanItemBodyParts,
                IvanItemBukavac,
                IvanItemWaterBukavac,
                IvanItemRusalka,
                IvanItemBigBear,
                IvanItemGiantHen,
                IvanItemPerunHorn,
                IvanItemChernobogIdol,
                IvanItemSvarogIdol,
                IvanItemFiveLeafClover,
                MinionRanged,
                MinionTaunt,
                MinionRangedHeavy,
                MinionMelee,
                MinionMeleeHeavy,
                MinionDash,
                MinionConeAttack,
                SpawnMinion,
                Explosion,
                GiantHenMelee,
                GiantHenStomp,
                GiantHenAppearStomp,
                GiantHenEscape,
                VodyanoyKidFart,
                VodyanoyKidPerfume,
                VodyanoyKidPush,
                VodyanoyKidHide,
                VodyanoyMamaMelee,
                VodyanoyMamaPuddle,
                VodyanoyMamaSeduce,
                VodyanoyMamaSpawn,
                VodyanoyMamaSummonKids,
                VodyanoyMamaBurp,
                VodyanoyHeavyMelee,
                VodyanoyHeavyMeleePower,
                VodyanoyHeavyBash,
                VodyanoyHeavyStunned,
                VodyanoyMelee,
                VodyanoyFriendlyMelee,
                PsoglavMelee,
                PsoglavDash,
                VodnikChant,
                VodnikHealing,
                VodnikTeleport,
                VodnikRanged,
                VodnikRangedAOE,
                VodyanoyHeavyBossMelee,
                VodyanoyHeavyBossPower,
                VodyanoyHeavyBossBash,
                MinionSmarterMelee,
                MinioinSmartParry,
                TurrentRanged,
                IvanSecondaryGrapplingHook,
                IvanSecondaryShovel,
                NocnitsaDrainLife,
                NocnitsaScream,
                KrivomjeriDash,
                KrivomjeriRanged,
                KrivomjeriAOE,
                KrivomjeriMelee,
                OgnikHeadCharge,
                OgnikHeadScream,
                OgnikHandsMelee,
                OgnikHandsWhirlwind,
                OgnikLadySummon,
                PoisonMushroomCloud,
                SpikesMushroomThrow,
                Staggered,
                IvanBlock,
                Disarm,
                IvanShieldDash,
                NightingaleArrowCage,
                NightingaleArrowShower,
                NightingaleGuidedArrows,
                NightingaleThrowSatchel,
                NightingaleThrowKnives,
                NightingaleTeleport,
                NightingaleAmbush,
                NightingaleWhistle,
                PolevikDash,
                PolevikMelee,
                PoludnicaBoilingPitcher,
                StaggerWithPitcher,
                PoludnicaSummonSkyBeam,
                PoludnicaSummonMirror,
                PoludnicaDash,
                PoludnicaAnger,
                PolevikBossDash,
                PolevikBossSickleDash,
                PolevikBossRanged,
                PolevikBossMelee,
                PolevikBossStagger,
                PolevikBossAnger,
                KikimoraMelee,
                KikimoraCharge,
                KikimoraChargeBoss,
                KikimoraRangedSpikes,
                KikimoraRangedSpikesCharged,
                KikimoraRangedPoison,
                KikimoraRangedPoisonCharged,
                KikimoraRangedSlow,
                KikimoraRangedSlowCharged,
                KoscheiDancingWeaponMelee,
                KoscheiHorseCharge,
                KoscheiSpawnWeapons,
                KoscheiTeleportToClosestWeapon,
                KoscheiTeleportToFurthestWeapon,
                KoscheiMeleeShortSword,
                KoscheiMeleeLongSword,
                KoscheiMeleeMace,
                KoscheiMeleeAxe,
                WolfBite,
                WolfRegeneration,
                BearAttack,
                BearRegeneration,
                BoarRanged,
                BoarDash,
                PsoglavWifeSpawnHelp,
                PsoglavWifeThrowSteak,
                WinterWolfBite,
                WinterWolfHowl,
                PolevikHurlerRanged,
                PolevikHurlerMelee,
                StuhacPummelerMelee,
                StuhacPummelerRanged,
                Block,
                StuhacWindcallerSpawnSpikes,
                StuhacWindcallerSpawnTornado,
                StuhacTornadoDeath,
                StuhacWindcallerDash,
                StuhacHoundBite,
                MorozkoMelee,
                MorozkoBreatheIn,
                MorozkoBreatheOut,
                MorozkoSpawnSpikes,
                MorozkoSpawnSprites,
                StuhacBossBolts,
                StuhacBossSpawnSpikes,
                StuhacBossWind,
                StuhacBossIceShatter,
                ChortRanged,
                ChortMelee,
                ChortHeal,
                ChortStenchOfEvil,
                BanditMelee,
                BanditRanged,
                StrigaTalonsDash,
                StrigaScream,
                StrigaDashAway,
                StrigaDashCloser,
                FetchEnemy,
                DrekavakMelee,
                DrekavakHeavy,
                DrekavakRanged,
                SamovilaIrinaFlame,
                SamovilaIrinaChanneling,
                SamovilaKalinaFirebolts,
                SamovilaKalinaChanneling,
                SamovilaCrinaButterflies,
                SamovilaCrinaChanneling,
                SamovilaCrinaGeyser,
                SamovilaIrinaDash,
                SamovilaCrinaDash,
                SamovilaKalinaDash,
                SamovilaEscape,
                IvanDigg,
                LikhoMelee,
                LikhoRangedNormal,
                LikhoRangedMultiple,
                LikhoBuffSelf,
                WaterBukavacJump,
                WaterBukavacRanged,
                WaterBukavacFriendlyRanged,
                WaterBukavacMelee,
                WaterBukavacEscape,
                WaterBukavacSaviorRanged,
                WaterBukavacSaviorLand,
                WaterBukavacYieldFailure,
                BigBearBalalaikaSong,
                BigBearBalalaikaStrum,
                BigBearBalalaikaKnock,
                Balalightning,
                FriendlyBalalightning,
                BigBearStagger,
                BigBearFriendlyBalalaikaStrum,
                BigBearSaviorAppear,
                BigBearSaviorDisappear,
                BigBearCreepyBalalaikaSong,
                BigBearCreepyBalalaikaStrum,
                BigBearCreepyBalalaikaKnock,
                CreepyBalalightning,
                BossYieldSuccess,
                BossYieldFailure,
                RusalkaMelee,
                RusalkaBouquetThrow,
                RusalkaTickle,
                RusalkaTeleport,
                RusalkaFriendlyMelee,
                RusalkaFriendlyBouquetThrow,
                RusalkaFriendlyAppear,
                RusalkaFriendlyEscape,
                BagiennikRanged,
                FrostSpritePushback,
                StuhacWindcallerBolt,
                StuhacWindcallerDashTowards,
                KikimoraBossRangedNormal,
                KikimoraBossRangedCharged
            };
        }
        
        /// <summary>
        /// Damager names. Most texts equal their constant names, but BukavacProjectile ("Bukavac
        /// Projectile") and GrapplingHook ("Grappling Hook") contain spaces.
        /// </summary>
        public class DamagerNames
        {
            public const string Arc = "Arc";
            public const string Circular = "Circular";
            public const string BallisticProjectile = "BallisticProjectile";
            public const string MagicHammerProjectile = "MagicHammerProjectile";
            public const string ThrownObjectProjectile = "ThrownObjectProjectile";
            public const string Spikes = "Spikes";
            public const string MagicComb = "MagicComb";
            public const string Trap = "Trap";
            public const string BukavacProjectile = "Bukavac Projectile";
            public const string WaterBukavacProjectile = "WaterBukavacProjectile";
            public const string WaterBukavacFriendlyProjectile = "WaterBukavacFriendlyProjectile";
            public const string GrapplingHook = "Grappling Hook";
            public const string Bread = "Bread";
            public const string KrivomjeriProjectile = "KrivomjeriProjectile";
            public const string SpikeMushroomProjectile = "SpikeMushroomProjectile";
            public const string NightingaleGuidedArrow = "NightingaleGuidedArrow";
            public const string NightingaleSatchel = "NightingaleSatchel";
            public const string NightingaleKnive = "NightingaleKnive";
            public const string PoludnicaPitcher = "PoludnicaPitcher";
            public const string PolevikBossProjectile = "PolevikBossProjectile";
            public const string KoscheiSteedProjectile = "KoscheiSteedProjectile";
            public const string BoarProjectile = "BoarProjectile";
            public const string PsoglavWifeSteak = "PsoglavWifeSteak";
            public const string PolevikBoulder = "PolevikBoulder";
            public const string StuhacHoundBite = "StuhacHoundBite";
            public const string StuhacBossBolt = "StuhacBossBolt";
            public const string ChortProjectile = "ChortProjectile";
            public const string ChortGraplingHook = "ChortGraplingHook";
            public const string BanditProjectile = "BanditProjectile";
            public const string StrigaSoundWave = "StrigaSoundWave";
            public const string DrekavakSoundWave = "DrekavakSoundWave";
            public const string SamovilaKalinaProjectile = "SamovilaKalinaProjectile";
            public const string LikhoKnifeNormal = "LikhoKnifeNormal";
            public const string IvanMagicTowelProjectile = "IvanMagicTowelProjectile";
            public const string RusalkaBouquet = "RusalkaBouquet";
            public const string RusalkaSpikes = "RusalkaSpikes";
            public const string BagiennikProjectile = "BagiennikProjectile";
            public const string StuhacWindcallerBolt = "StuhacWindcallerBolt";
            public const string LikhoKnifeMulti = "LikhoKnifeMulti";

            public static string[] Values
            {
                get => NamesList;
                private set {}
            }

            /// <summary>
            /// Holds every constant except LikhoKnifeMulti. BagiennikProjectile comes before
            /// RusalkaSpikes here, the reverse of their declaration order.
            /// </summary>
            private static string[] NamesList = new[]
            {
                Arc,
                Circular,
                BallisticProjectile,
                MagicHammerProjectile,
                ThrownObjectProjectile,
                Spikes,
                MagicComb,
                Trap,
                BukavacProjectile,
                WaterBukavacProjectile,
                WaterBukavacFriendlyProjectile,
                GrapplingHook,
                Bread,
                KrivomjeriProjectile,
                SpikeMushroomProjectile,
                NightingaleGuidedArrow,
                NightingaleSatchel,
                NightingaleKnive,
                PoludnicaPitcher,
                PolevikBossProjectile,
                KoscheiSteedProjectile,
                BoarProjectile,
                PsoglavWifeSteak,
                PolevikBoulder,
                StuhacHoundBite,
                StuhacBossBolt,
                ChortProjectile,
                ChortGraplingHook,
                BanditProjectile,
                StrigaSoundWave,
                DrekavakSoundWave,
                SamovilaKalinaProjectile,
                LikhoKnifeNormal,
                IvanMagicTowelProjectile,
                RusalkaBouquet,
                BagiennikProjectile,
                RusalkaSpikes,
                StuhacWindcallerBolt
            };
        }
        
        /// <summary>
        /// Localization keys in dotted Group.Sub.Item form. Lookups are by exact text, so each key
        /// must match its localization table entry character for character, with its spelling kept
        /// exactly as written here.
        /// </summary>
        public class LocalizedKeys
        {
            public const string StartGame = "MainMenu.StartGame";
            public const string Resume = "MainMenu.ResumeGame";
            public const string ResetData = "MainMenu.ResetData";
            public const string Skip = "Ui.Action.Skip";
            public const string Leave = "Ui.Action.Leave";
            public const string Cancel = "Ui.Action.Cancel";

            public const string ItemTypeHammer = "Inventory.ItemType.Hammer";
            public const string ItemTypeMagicItem = "Inventory.ItemType.MagicItem";
            public const string ItemTypeTool = "Inventory.ItemType.Tool";
            public const string ItemTypeOre = "Inventory.ItemType.Ore";
            public const string ItemTypeTalisman = "Inventory.ItemType.Talisman";
            public const string ItemTypeEnhancement = "Inventory.ItemType.Enhancement";
            public const string InventoryEnhancementAlreadyEquiped = "Inventory.Alert.EnhancementEquiped";
            public const string InventoryOreAlreadyEquiped = "Inventory.Alert.OreEquiped";
            public const string InventoryEnhancementNotAvailable = "Inventory.Alert.EnhancementNotAvailable";

            public const string Selected = "Intentory.ItemState.Selected";
            public const string Equipped = "Intentory.ItemState.Equipped";
            public const string GiftMenuTitle = "GiveMenu.Give";
            public const string TradeMenuTitle = "GiveMenu.Sell";
            public const string WeaponHammerLost = "Inventory.LostHammer";
            public const string WeaponToolLost = "Inventory.LostTool";
            public const string AnvilUpgrade = "Notification.ForgingUpgrade";
            public const string QuestStart = "Notification.QuestStart";
            public const string QuestEnd = "Notification.QuestEnd";

            /// <summary>
            /// Tutorial keys are lower case with underscores, unlike the PascalCase keys above.
            /// Both styles are matched as written, so neither may be normalised toward the other.
            /// </summary>
            public const string TutorialBadLuckBlessing = "tutorial.bad_luck.blessing";
            public const string TutorialBadLuckMagic = "tutorial.bad_luck.magic";
            public const string TutorialBadLuckChoices = "tutorial.bad_luck.choices";
            public const string TutorialBadLuckStrike = "tutorial.bad_luck.strike";
            public const string TutorialBadLuckThresholdLarge = "tutorial.bad_luck.threshold_large";
            public const string TutorialBadLuckThresholdMedium = "tutorial.bad_luck.threshold_medium";

            /// <summary>
            /// Singular and plural are separate keys, currency.kopek and currency.kopeks. Nothing
            /// here chooses between them by count; the caller must pick one.
            /// </summary>
            public const string CurrencyBodyPart = "currency.bodypart";
            public const string CurrencyBodyParts = "currency.bodyparts";
            public const string CurrencyKopek = "currency.kopek";
            public const string CurrencyKopeks = "currency.kopeks";

            public static string[] Values
            {
                get { return values; }
            }

            private static string[] values = new string[]
            {

            };
        }

        /// <summary>
        /// Blackboard parameter keys in lower snake case. A key written and later read must use the
        /// same constant to meet.
        /// </summary>
        public class BlackboardParams
        {
            public const string TargetLayer = "target_layer";
            public const string Leader = "leader";
            public const string WalkTarget = "walk_target";
        }

        /// <summary>
        /// Material names for entities, plus HitEffect. Values puts HitEffect first, then the seven
        /// material names in declaration order.
        /// </summary>
        public class EntityMaterial
        {
            /// <summary>
            /// Undead's text is "undead_meat", which contains "meat". Match these names by
            /// equality, not by substring, or undead entities would also match Meat.
            /// </summary>
            public const string Undead = "undead_meat";
            public const string Meat = "meat";
            public const string Wood = "wood";
            public const string Metal = "metal";
            public const string Ether = "ether";
            public const string Rock = "rock";
            public const string Dust = "dust";

            public const string HitEffect = "hit_effect";

            public static string[] Values
            {
                get { return values; }
            }

            private static string[] values = new string[]
            {
                HitEffect,
                Undead,
                Meat,
                Wood,
                Metal,
                Ether,
                Rock,
                Dust
            };
        }
        
        /// <summary>
        /// Visual effect names. Values lists OnHit through Fast in declaration order.
        /// </summary>
        public class VFXNames
        {
            public const string OnHit = "on_hit";
            public const string HitSpill = "hit_spill";
            public const string Powershot = "powershot";
            public const string Lightning = "lightning";

            /// <summary>
            /// These texts match the last word of some BuffIds but not the whole id. For example
            /// BleedBuff is "buff_bleeding_damage_over_time", while Bleeding is just "bleeding".
            /// </summary>
            public const string Bleeding = "bleeding";
            public const string Burning = "burning";
            public const string Crippled = "crippled";
            public const string Enraged = "enraged";
            public const string Feared = "feared";
            public const string Frail = "frail";
            public const string Friendly = "friendly";
            public const string Poisoned = "poisoned";
            public const string Stunned = "stunned";
            public const string Vulnerable = "vulnerable";
            public const string Weak = "weak";
            /// <summary>
            /// CriticalHit's text is "critical".
            /// </summary>
            public const string CriticalHit = "critical";
            public const string Seduced = "seduced";
            public const string KnockedOut = "knocked_out";
            public const string Frozen = "frozen";
            public const string ProtectFromUnclean = "protection_from_unclean";
            public const string Slowed = "slowed";
            public const string DamageIncreased = "damage_increased";
            public const string Fast = "fast";

            public const string VFXTrailRegular = "";
            public const string VFXTrailFire = "";
            public const string VFXTrailLightning = "";
            public const string VFXTrailPowershot = "";

            public static string[] Values
            {
                get { return values; }
            }

            private static string[] values = new string[]
            {
                OnHit,
                HitSpill,
                Powershot,
                Lightning,
                
                Bleeding,
                Burning,
                Crippled,
                Enraged,
                Feared,
                Frail,
                Friendly,
                Poisoned,
                Stunned,
                Vulnerable,
                Weak,
                CriticalHit,
                Seduced,
                KnockedOut,
                Frozen,
                ProtectFromUnclean,
                Slowed,
                DamageIncreased,
                Fast,
            };
        }
        
        /// <summary>
        /// Buff ids, each beginning with "buff_". There is no Values list, so they can be reached
        /// only by name.
        /// </summary>
        public class BuffIds
        {
            public const string FireDamageOverTimeBuff = "buff_fire_damage_over_time";
            public const string ConfuseBuff = "buff_confuse";
            public const string EnrageBuff = "buff_enraged";
            /// <summary>
            /// BefriendBuff and FearBuff end in "friendly" and "feared", the same words as
            /// VFXNames.Friendly and VFXNames.Feared.
            /// </summary>
            public const string BefriendBuff = "buff_friendly";
            public const string FearBuff = "buff_feared";
            public const string BleedBuff = "buff_bleeding_damage_over_time";
            public const string LightningBuff = "buff_lightning_damage_over_time";
            public const string PoisonBuff = "buff_poison_damage_over_time";
        }

        /// <summary>
        /// Maps the game's own text tags to Unity rich-text tags.
        /// </summary>
        public class YagaTextMarkups
        {
            /// <summary>
            /// Keys use the default, case-sensitive string comparer, so "&lt;RED&gt;" is not a key.
            /// Each colour's closing tag maps to "&lt;/color&gt;", and &lt;b&gt; and &lt;i&gt; map
            /// to themselves. Replacing every key with its value turns "&lt;red&gt;hit&lt;/red&gt;"
            /// into "&lt;color=#b3140c&gt;hit&lt;/color&gt;". The field is public, static and not
            /// readonly, and the dictionary is mutable, so any code can change the table for every
            /// reader.
            /// </summary>
            public static Dictionary<string, string> YagaToMarkup = new Dictionary<string, string>
            {
                { "<red>", "<color=#b3140c>" },
                { "</red>", "</color>" },
                { "<blue>", "<color=#364c73>" },
                { "</blue>", "</color>" },
                { "<yellow>", "<color=#F6B428>" },
                { "</yellow>", "</color>" },
                { "<green>", "<color=#3a6d3c>" },
                { "</green>", "</color>" },
                { "<b>", "<b>" },
                { "</b>", "</b>" },
                { "<i>", "<i>" },
                { "</i>", "</i>" },
            };    
        }

        /// <summary>
        /// Sentence-ending marks in Values, with the comma kept apart as Comma.
        /// </summary>
        public class PunctuationMarks
        {
            /// <summary>
            /// The last entry is the single ellipsis character "…", not three dots. Text ending in
            /// "..." ends with a "." character, so a check of the final character matches "."
            /// rather than the ellipsis.
            /// </summary>
            private static string[] values = new string[]
            {
                ".",
                ";",
                "!",
                "?",
                "…"
            };

            public static string[] Values
            {
                get { return values; }
            }

            /// <summary>
            /// A plain static field, neither const nor readonly. It can be reassigned at run time,
            /// and it can't be used where a constant is required, such as a case label or an
            /// attribute argument. It is not part of Values.
            /// </summary>
            public static string Comma = ",";
        }

        /// <summary>
        /// Tags for dialogue choices; each text is the lower-case form of its constant's name.
        /// </summary>
        public class DialogueTags
        {
            public const string Aggressive = "aggressive";
            public const string Fearful = "fearful";
            public const string Foolish = "foolish";
            public const string Righteous = "righteous";
            public const string Selfish = "selfish";
            public const string Neutral = "neutral";

            public static string[] Values
            {
                get { return values; }
            }

            /// <summary>
            /// Holds all six tags. PersonalityId has the same texts for five of them, all but
            /// Fearful, so those tags compare equal to personality ids directly.
            /// </summary>
            private static string[] values = new string[]
            {
                Aggressive,
                Fearful,
                Foolish,
                Righteous,
                Selfish,
                Neutral,
            };
        }
        
        /// <summary>
        /// Quest state names. Some are tied to a quest by a prefix (widow_, merchant_), while
        /// others are bare words like "awake" or "seen". A state string alone doesn't say which
        /// quest it belongs to.
        /// </summary>
        public class QuestState
        {
            public const string Start = "start";
            public const string Completed = "completed";
            public const string WidowSwordAccepted = "widow_accepted";
            public const string WidowSwordAcceptedWithPromise = "widow_accepted_with_promise";
            public const string WidowFlowersStart = "widow_flowers_start";
            public const string MerchantFound = "merchant_found";
            public const string MerchantBoughtItem = "merchant_bought_item";
            public const string SleepingPeasantAwake = "awake";
            public const string SleepingPeasantStolen = "stolen";
            public const string SleepingPeasantBartered = "bartered";
            public const string SleepingPeasantPromised = "promised";

            public const string HenGuardianSeen = "seen";
            public const string HenGuardianGiven = "given";
            public const string HenGuardianMad = "mad";

            public static string[] Values
            {
                get { return values; }
            }

            /// <summary>
            /// Lists all fourteen states in declaration order.
            /// </summary>
            private static string[] values = new string[]
            {
                Start,
                Completed,
                WidowSwordAccepted,
                WidowSwordAcceptedWithPromise,
                WidowFlowersStart,
                MerchantFound,
                MerchantBoughtItem,
                SleepingPeasantAwake,
                SleepingPeasantStolen,
                SleepingPeasantBartered,
                SleepingPeasantPromised,
                HenGuardianSeen,
                HenGuardianGiven,
                HenGuardianMad,
            };
        }

        /// <summary>
        /// Quest ids in lower snake case, matched by exact text.
        /// </summary>
        public class QuestIds
        {
            public const string GoldenApple = "golden_apple";
            public const string HenGuardian = "hen_guardian";
            public const string King = "king";
            public const string SleepingPeasant = "sleeping_peasant";
            public const string Merchant = "merchant";
            public const string OldTree = "old_tree";
            public const string PerunAltar = "perun_altar";
            public const string Priest = "priest";
            public const string SmartBird = "smart_bird";
            public const string SudiceStart = "sudice_start";
            public const string Undertaker = "undertaker";
            public const string Vodnik = "vodnik";
            public const string Widow = "widow";
            public const string WitchHouse = "witch_house";
            public const string YagaHut = "yaga_hut";
            public const string MagicWell = "magic_well";
            public const string Bukavac = "bukavac";
            public const string MariaMorevnaCamp = "maria_morevna_camp";
            public const string CaveFrozenMountains = "cave_frozen_mountains";
            public const string WeddingEnding = "wedding_ending";

            public static string[] Values
            {
                get { return values; }
            }
            
            private static string[] values = new string[]
            {
                GoldenApple,
                HenGuardian,
                King,
                SleepingPeasant,
                Merchant,
                OldTree,
                PerunAltar,
                Priest,
                SmartBird,
                SudiceStart,
                Undertaker,
                Vodnik,
                Widow,
                Widow,
                WitchHouse,
                YagaHut,
                MagicWell,
                Bukavac,
                MariaMorevnaCamp,
                CaveFrozenMountains,
                WeddingEnding,
            };
        }

        /// <summary>
        /// Anvil upgrade flags: three numbered tiers each for enhancements and salvage, and one
        /// flag per rune name. There is no Values list.
        /// </summary>
        public class AnvilFlags
        {
            public const string UpgradeEnhancements1 = "anvil_upgrade_enhancements_1";
            public const string UpgradeEnhancements2 = "anvil_upgrade_enhancements_2";
            public const string UpgradeEnhancements3 = "anvil_upgrade_enhancements_3";
            public const string UpgradeSalvage1 = "anvil_upgrade_salvage_1";
            public const string UpgradeSalvage2 = "anvil_upgrade_salvage_2";
            public const string UpgradeSalvage3 = "anvil_upgrade_salvage_3";
            public const string UpgradeRuneSvarog = "anvil_upgrade_rune_svarog";
            public const string UpgradeRuneDazbog = "anvil_upgrade_rune_dazbog";
            public const string UpgradeRuneChernobog = "anvil_upgrade_rune_chernobog";
            public const string UpgradeRunePerun = "anvil_upgrade_rune_perun";
            public const string UpgradeRuneVeles = "anvil_upgrade_rune_veles";
        }

        /// <summary>
        /// World flag names, mostly lower snake case. The crow flags are PascalCase with a
        /// "CampCrow" prefix, and matching is by exact text, so case counts.
        /// </summary>
        public class WorldFlags
        {
            public const string BukavacEncounter = "bukavac_encounter";
            public const string SecondWind = "second_wind";
            public const string MondayCharmExtraEffect = "monday_charm_extra_effect";
            public const string TuesdayCharmExtraEffect = "tuesday_charm_extra_effect";
            public const string ThursdayCharmExtraEffect = "thursday_charm_extra_effect";
            public const string FridayCharmExtraEffect = "friday_charm_extra_effect";
            public const string CrowReceivedFood = "crow_received_food";
            public const string CrowDebt = "CampCrowDebt";
            public const string CrowPaidNow = "CampCrowPaidNow";
            public const string CrowReputation = "CampCrowReputation";
            public const string CrowReputationRank = "CampCrowReputationRank";
            public const string HammerOreToBeReturned = "hammer_ore_to_be_returned";
            public const string ToolOreToBeReturned = "tool_ore_to_be_returned";
            public const string GiveXPBoostOnDeath = "give_xp_boost_on_death";
            public const string IvanIsDuringAmbush = "ivan_is_during_ambush";
            public const string GiveBread = "give_bread";
            public const string RefreshMerchant = "refresh_merchant";

            public static string[] Values
            {
                get { return values; }
            }

            /// <summary>
            /// Omits GiveXPBoostOnDeath, IvanIsDuringAmbush and RefreshMerchant. Those flags are
            /// reachable only through their constants and are absent from anything built from
            /// Values.
            /// </summary>
            private static string[] values = new string[]
            {
                BukavacEncounter,
                SecondWind,
                MondayCharmExtraEffect,
                TuesdayCharmExtraEffect,
                ThursdayCharmExtraEffect,
                FridayCharmExtraEffect,
                CrowReceivedFood,
                CrowDebt,
                CrowPaidNow,
                CrowReputation,
                CrowReputationRank,
                HammerOreToBeReturned,
                ToolOreToBeReturned,
                GiveBread,
            };

        }
        
        /// <summary>
        /// Values a world flag can hold, stored as strings rather than bools or enums.
        /// </summary>
        public class WorldFlagStates
        {
            public const string Spared = "spared";
            public const string Killed = "killed";
            public const string Helped = "helped";
            public const string Used = "used";
            public const string NotUsed = "not_used";
            public const string On = "on";
            public const string Off = "off";
            /// <summary>
            /// Lower-case text. .NET's bool.ToString() gives "True" and "False", which don't equal
            /// these under ordinary comparison, though bool.Parse accepts either case.
            /// </summary>
            public const string True = "true";
            public const string False = "false";
            
            

            public static string[] Values
            {
                get { return values; }
            }

            private static string[] values = new string[]
            {
                Spared,
                Killed,
                Helped,
                Used,
                NotUsed,
                On,
                Off,
                True,
                False
            };
        }
        
        /// <summary>
        /// Magic item ids, most beginning with "magic_". IronOre is "ore_iron", the same text as
        /// Ores.Iron, so the two constants compare equal.
        /// </summary>
        public class MagicItems
        {
            public const string BearTrap = "magic_bear_trap";
            public const string Bitcoin = "magic_bitcoin";
            public const string BlindingFlash = "magic_blinding_flash";
            public const string Bread = "magic_bread";
            public const string Tuica = "magic_tuica";
            public const string ConvertNeareset = "magic_convert_nearest";
            public const string DmgForHealth = "magic_dmg_for_health";
            public const string FourLeafClover = "magic_four_leaf_clover";
            public const string FriendlyUnit = "magic_friendly_unit";
            public const string Invisibility = "magic_invisibility";
            public const string Comb = "magic_comb";
            public const string WaterOfLife = "magic_water_of_life";
            public const string IronOre = "ore_iron";
            public const string FriendlyBukavac = "magic_friendly_bukavac";
            public const string FriendlyWaterBukavac = "magic_friendly_water_bukavac";
            public const string FriendlyGiantHen = "magic_friendly_giant_hen";
            public const string BodyParts = "magic_body_parts";
            public const string PerunHorn = "magic_perun_horn";
            public const string ChernobogIdol = "magic_chernobog_idol";
            public const string SvarogIdol = "magic_svarog_idol";
            public const string BigBearBell = "magic_bear_bell";
            public const string RusalkaVeil = "magic_wedding_veil";
            
            

            public static string[] Values
            {
                get { return values; }
            }

            /// <summary>
            /// Lists all but Tuica and BodyParts, otherwise in declaration order.
            /// </summary>
            private static string[] values = new string[]
            {
                BearTrap,
                Bitcoin,
                BlindingFlash,
                Bread,
                ConvertNeareset,
                DmgForHealth,
                FourLeafClover,
                FriendlyUnit,
                Invisibility,
                Comb,
                WaterOfLife,
                IronOre,
                FriendlyBukavac,
                FriendlyWaterBukavac,
                FriendlyGiantHen,
                PerunHorn,
                ChernobogIdol,
                SvarogIdol,
                BigBearBell,
                RusalkaVeil
            };
        }

        /// <summary>
        /// Charm ids; only MondayCharm is declared.
        /// </summary>
        public class CharmID
        {
            public const string MondayCharm = "charm_day_monday";

            public static string[] Values
            {
                get { return values; }
            }

            /// <summary>
            /// Marked readonly here and in BlessignID only, so these two fields can't be reassigned
            /// after static initialization. The array's elements can still be changed by any caller
            /// holding it through Values.
            /// </summary>
            private static readonly string[] values = new string[]
            {
                MondayCharm
            };
            
        }
        /// <summary>
        /// Blessing ids in lower snake case, each beginning with "blessing_".
        /// </summary>
        public class BlessignID
        {
            public const string SvarogBlessing = "blessing_svarog";
            public const string BlessingWitchGoldHealth = "blessing_witch_gold_health";
            public const string BlessingWitchSaveWeapons = "blessing_witch_save_weapons";
            
            public static string[] Values
            {
                get { return values; }
            }

            /// <summary>
            /// Holds SvarogBlessing and BlessingWitchGoldHealth. BlessingWitchSaveWeapons is
            /// declared above but is not listed here.
            /// </summary>
            private static readonly string[] values = new string[]
            {
                SvarogBlessing,
                BlessingWitchGoldHealth
            };

            
        }

        /// <summary>
        /// Weapon ids: the hammer plus five tools, whose texts start with "tool_".
        /// </summary>
        public class WeaponId
        {
            public const string Hammer = "hammer";
            public const string Bearpaw = "tool_bearpaw";
            public const string Cartwheel = "tool_cartwheel";
            public const string Chainfork = "tool_chained_fork";
            public const string Shovel = "tool_shovel";
            public const string Sickle = "tool_sickle";

            public static string[] Values
            {
                get { return values; }
            }

            /// <summary>
            /// All six weapon ids, in declaration order.
            /// </summary>
            private static string[] values = new string[]
            {
                Hammer,
                Bearpaw,
                Cartwheel,
                Chainfork,
                Shovel,
                Sickle
            };
        }

        /// <summary>
        /// Personality ids. Their texts match DialogueTags for the same five names; there is no
        /// fearful entry.
        /// </summary>
        public class PersonalityId
        {
            public const string Aggressive = "aggressive";
            public const string Foolish = "foolish";
            public const string Righteous = "righteous";
            public const string Selfish = "selfish";
            public const string Neutral = "neutral";

            public static string[] Values
            {
                get { return values; }
            }

            private static string[] values = new string[]
            {
                Aggressive,
                Foolish,
                Righteous,
                Selfish,
                Neutral
            };
        }
        
        /// <summary>
        /// Ore ids with the "ore_" prefix. None is "ore_none", a real string, not null or empty.
        /// </summary>
        public class Ores
        {
            public const string None = "ore_none";
            public const string Iron = "ore_iron";
            public const string Copper = "ore_copper";
            public const string Silver = "ore_silver";
            public const string Gold = "ore_gold";
            public const string Bronze = "ore_bronze";
            public static string[] Values
            {
                get { return values; }
            }

            /// <summary>
            /// Lists the five metals but not None, so a choice made from Values can never produce
            /// "ore_none".
            /// </summary>
            private static string[] values = new string[]
            {
                Iron,
                Copper,
                Silver,
                Gold,
                Bronze
            };
        }

        /// <summary>
        /// Pickup item ids. Unlike MagicItems, they carry no "magic_" prefix.
        /// </summary>
        public class PickUps
        {
            public const string GoldPickUp = "item_coin_pickup";
            public const string BodyPartPickUp = "item_body_part_pickup_version_1";

            public static string[] Values
            {
                get { return values; }
            }

            private static string[] values = new string[]
            {
                GoldPickUp, 
                BodyPartPickUp
            };
        }

        /// <summary>
        /// Pieces of localization keys. Actor ends with a dot and the others begin with one, so
        /// joining Actor, an id and a suffix such as Name gives "Actor." + "Ivan" + ".name" =
        /// "Actor.Ivan.name", with no doubled or missing dots.
        /// </summary>
        public class LocalizedProperty
        {
            public const string Actor = "Actor.";
            public const string Name = ".name";
            public const string Desc = ".desc";
            public const string Backstory = ".backstory";
            public const string Usage = ".usage";
            public const string Title = ".title";
        }

        /// <summary>
        /// Spiral names: the base "spiral_hammer" plus a suffix for each variant.
        /// </summary>
        public class HammerSpirals
        {
            public const string SpiralRegular = "spiral_hammer";
            public const string SpiralPoweshot = "spiral_hammer_charged";
            public const string SpiralFire = "spiral_hammer_fire";
            public const string SpiralLightning = "spiral_hammer_lightning";
        }

        /// <summary>
        /// Dialogue line keys. Three use the "Dialogue." prefix, while YagaDefaultEndQuestion uses
        /// a lower-case dotted path.
        /// </summary>
        public class DialogueLines
        {
            public const string IvanQuestNotFinished = "Dialogue.Ivan.QuestNotFinished";
            public const string YagaDeathDialogue = "Dialogue.YagaDeathSpeech";
            public const string YagaCharmSelectionDialogue = "Dialogue.YagaCharmSelection";
            
            public const string YagaDefaultEndQuestion = "quests.main.defaults.endquestion";

            public static string[] Values
            {
                get { return values; }
            }

            /// <summary>
            /// Lists only the two Yaga dialogue keys. IvanQuestNotFinished and
            /// YagaDefaultEndQuestion are reachable only by name.
            /// </summary>
            private static string[] values = new string[]
            {
                YagaDeathDialogue,
                YagaCharmSelectionDialogue
            };
        }
    }
}
