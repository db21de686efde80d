/*
 * Turns combat-move requests into running moves for this character. A request either names a move,
 * which is looked up in CombatMovesMap, or gives an action, which is resolved by
 * GetNextCombatMove. Any running move is then cancelled if the request forces it, if the move is
 * past recovery start, if the request is a dodge into a dodge-cancellable move, or if the running
 * move is ranged. Otherwise the request may be kept in a single buffer slot, which OnRecoveryStart
 * replays. ExecuteCombatMove checks the cooldown, charges stamina and bad luck, then spawns and
 * sets up the move prefab. GetReferences must run first so that the stats and input components are
 * cached.
 */
using System.Linq;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace yaga.code.game.combat
{
    /// Combat system for Ivan.
    /// Requirements
    /// - uses the animation controller and events.
    /// - actual "instances" of attacks are prefabs.
    class IvanCombatMoves : CombatMoves
    {
        /// <summary>
        /// The table of move declarations, searched by MoveName for named requests and by
        /// IvanAction for action requests.
        /// </summary>
        public IvanCombatMovesMap CombatMovesMap;

        /// <summary>
        /// One-slot buffer holding a single pending command; a later request overwrites an earlier
        /// one. The slot counts as empty when its MoveDeclaration is null.
        /// </summary>
        private CombatMoveCommand BufferedCombatMove;
        /// <summary>
        /// Gates only the replay of the buffer. TrySaveMoveForBuffering still stores commands while
        /// this is false, but they are not launched.
        /// </summary>
        public bool InputBufferingOn = false;

        private CharacterStats stats;


        private InputData inputData;

        /// <summary>
        /// Settings name of the last move that started. Combo entries compare their
        /// PreviousCombatMove against this value.
        /// </summary>
        private string previousMove;

        public override void GetReferences()
        {
            base.GetReferences();
            // Starts the buffer slot empty, so that OnRecoveryStart has nothing to launch until a
            // request is buffered.
            BufferedCombatMove.Reset();//default it
            stats = GetComponent<CharacterStats>();
            inputData = GetComponent<InputData>();
        }

        /// <summary>
        /// Runs at the recovery start of the current move. The slot is cleared after the attempt
        /// even if ExecuteCombatMove refused the move for cooldown or stamina, so a refused
        /// buffered move is dropped, not retried.
        /// </summary>
        private void TryLaunchBufferedMove()
        {
            if (!InputBufferingOn)
            {
                return;
            }

            if (BufferedCombatMove.MoveDeclaration == null)
            {
                return;
            }

            // ExecuteCombatMove does not stop the running move itself, so the move is stopped
            // first to keep the two from overlapping.
            ForceStopMove();
            ExecuteCombatMove(BufferedCombatMove);

            BufferedCombatMove.Reset();
            return;
        }

        public override void FlushBufferedMoves()
        {
            BufferedCombatMove.Reset();
        }


        /// Try canceling current active move or buffer for next one, if current move is in interruptible state
        private void ForceStopMove()
        {
            // Ends the running move without any checks. The reference is cleared even when it was
            // already null.
            if (ActiveCombatMove != null)
            {
                ActiveCombatMove.EndCombatMove();
            }

            ActiveCombatMove = null;
        }

        protected override void OnCombatMoveRequested(YagaEventArgs eventArgs)
        {
            // The request is expected to carry IvanCombatMoveChangingEventArgs, which has the
            // name, action, weapon and force flag.
            IvanCombatMoveChangingEventArgs combatMoveEventArgs = eventArgs as IvanCombatMoveChangingEventArgs;

            IvanCombatMoveDeclaration iCMD;
            // An explicit name takes priority over the action. The name lookup returns the first
            // map entry with that MoveName and applies neither the combo filter nor the hammer
            // filter.
            if (combatMoveEventArgs.CombatMoveName != null)
            {
                iCMD = CombatMovesMap.CombatMoves.FirstOrDefault(x => x.MoveName == combatMoveEventArgs.CombatMoveName);
            }
            else
            {
                iCMD = GetNextCombatMove(combatMoveEventArgs.CombatMoveAction);
            }

            // When no declaration matches, the request is ignored without any hint.
            if (iCMD == null)
            {
                return;
            }
            
            CombatMoveCommand moveCommandParam = new CombatMoveCommand()
            {
                MoveDeclaration = iCMD,
                Weapon = combatMoveEventArgs.CurrentMoveWeapon
            };

            // On false, the running move continues and this request may have been stored in the
            // buffer instead of starting now.
            if (!TryCancelCurrentMoveOrBuffer(moveCommandParam,combatMoveEventArgs.ForceCancelCurrentMove))
            {
                return;
            }

            YagaDebug.Assert(ActiveCombatMove == null, "There is still an active move. Should not have reached this point");
            ExecuteCombatMove(moveCommandParam);
        }

        /// <summary>
        /// Returns true when no move runs, when force is set, or when the active move has passed
        /// recovery start; in each of these cases any running move has been stopped. Otherwise it
        /// returns false and leaves the move running.
        /// </summary>
        public bool TryCancelCurrentMove(bool force = false)
        {
            if (!HasActiveMove())
            {
                return true;
            }

            if (force)
            {
                ForceStopMove();
                return true;
            }
            else
            {
                if (ActiveCombatMove.State.PassedRecoveryStart)
                {
                    ForceStopMove();
                    return true;
                }
            }

            return false;
        }

        private bool TryCancelCurrentMoveOrBuffer(CombatMoveCommand moveCommand, bool force = false)
        {
            if (!TryCancelCurrentMove(force))
            {
                // The exceptions below are checked only when ordinary cancelling failed, that is,
                // before recovery start and without force.
                string moveName = moveCommand.MoveDeclaration.MoveName;

                // allow dodge dorectly only if flag enabled in currently active atack
                if (moveName == "IvanDodge" && ActiveCombatMove.CancellableByDodge)
                {
                    ForceStopMove();
                    return true;
                }

                // An active move whose settings are named IvanRanged is interrupted by any
                // request.
                if (ActiveCombatMove.Settings.Name == "IvanRanged")
                {
                    ForceStopMove();
                    return true;
                }

                // Only declarations with a name are buffered. The method returns false whether or
                // not buffering happened, so the caller never starts the move now.
                if (moveName != null)
                {
                    TrySaveMoveForBuffering(moveCommand);
                }

                return false;
            }
            return true;
        }

        private void TrySaveMoveForBuffering(CombatMoveCommand cmoveCommand)
        {
            // Whether the command is stored depends on the running move's flag, not on
            // InputBufferingOn.
            if (ActiveMoveAllowsInputBuffering())
            {
                BufferedCombatMove = cmoveCommand;
                //this will get executed when doing the next frame after current move is completed
            }
        }

        private void ExecuteCombatMove(CombatMoveCommand moveCommand)
        {
            // The prefab is found by the declaration's MoveName, while the cooldown, the
            // multiplier and previousMove all use the prefab's Settings.Name.
            CombatMove prefabMove = Globals.Content.CombatMoves.GetById(moveCommand.MoveDeclaration.MoveName);

            // A move on cooldown costs nothing: the method posts the hint and returns before any
            // stamina or luck is charged.
            if (IsCombatMoveInCooldown(prefabMove.Settings.Name))
            {
                Globals.Instance.Events.PostPersistentEvent((uint)HintEvents.Events.CombatMoveInCooldown, null);
                return;
            }

            AttackValues lato = CombatRules.ComputeAttackValues(entity, prefabMove.GetComponent<Damager>(), moveCommand.Weapon);
            // Each base cost is scaled by the weapon-dependent multiplier from the attack values.
            // Only stamina also gets the per-move multiplier. Example: StaminaCost 20,
            // StaminaCostMultiplier 1.5 and a dodge multiplier of 0.5 give 20 × 1.5 × 0.5 = 15.
            var staminaCost = prefabMove.Settings.StaminaCost * lato.StaminaCostMultiplier;
            var luckCost = prefabMove.Settings.LuckCost * lato.LuckCostMultiplier;

            staminaCost *= GetCMMultiplier(prefabMove.Settings.Name);

            // Stamina is charged before luck, so when there is too little stamina no bad luck is
            // added.
            if (!stats.TryUseStamina(staminaCost))
            {
                Globals.Instance.Events.PostPersistentEvent((uint)HintEvents.Events.NoStamina, null);
                return;
            }

            // A luck cost of zero skips both the bad-luck increase and its hint.
            if (luckCost != 0)
            {
                stats.IncreaseBadLuck(luckCost, moveCommand.MoveDeclaration.IvanAction);
                YagaEventsHelper.ShowBadLuckHint("tutorial.bad_luck.magic");
            }

            ActiveCombatMove = prefabMove.Spawn();
            ActiveCombatMove.Setup(entity, movementData, moveCommand.MoveDeclaration.StartingAnimation,
                moveCommand.MoveDeclaration.StartAnimLoop, moveCommand.MoveDeclaration.TargetMask, null, moveCommand.Weapon, lato);

            // When this flag is off, the cooldown is not started here.
            if (ActiveCombatMove.Settings.ApplyCooldownOnStart)
            {
                AddCooldown(prefabMove.Settings.Name, prefabMove.Settings.Cooldown);
            }

            // A successful start clears any pending buffered command.
            BufferedCombatMove.Reset();
            previousMove = ActiveCombatMove.Settings.Name;
        }

        /// <summary>
        /// In each pass the first entry in list order wins, so the order of CombatMoves decides
        /// between entries that match equally.
        /// </summary>
        private IvanCombatMoveDeclaration GetNextCombatMove(string nextMoveAction, string currentMove = null)
        {
            IvanCombatMoveDeclaration nextMove = null;

            Inventory inventory = YagaGame.CurrentGame.Player.Inventory;
            if (previousMove != null && HasActiveMove())
            {
                // A combo entry whose PreviousCombatMove matches the last move, while it still runs,
                // wins over the plain entry for the same action.
                nextMove = CombatMovesMap.CombatMoves.FirstOrDefault(x => x.IvanAction == nextMoveAction
                && x.PreviousCombatMove != null && x.PreviousCombatMove == previousMove && MatchesHammerCondition(x.HammerCondition, inventory.IsHammerInHand));
            }

            if (nextMove == null)
            {
                // The fallback does not check PreviousCombatMove, so it can also return a combo
                // entry whose predecessor differs.
                nextMove = CombatMovesMap.CombatMoves.FirstOrDefault(x => x.IvanAction == nextMoveAction && MatchesHammerCondition(x.HammerCondition, inventory.IsHammerInHand));
            }

            return nextMove;
        }

        private bool MatchesHammerCondition(HammerCondition hammerCondition, bool hasHammer)
        {
            switch (hammerCondition)
            {
                case HammerCondition.MustHaveIt:
                    return hasHammer;
                case HammerCondition.MustNotHaveIt:
                    return !hasHammer;
                case HammerCondition.DoesntMatter:
                    return true;
                // Unlisted enum values are treated like DoesntMatter.
                default:
                    return true;
            }
        }

        protected override void OnRecoveryStart(YagaEventArgs eventArgs)
        {
            base.OnRecoveryStart(eventArgs);
            // The base handler runs first, then any buffered move replaces the one entering
            // recovery.
            TryLaunchBufferedMove();
        }

        private bool ActiveMoveAllowsInputBuffering()
        {
            // Reached only after cancelling failed, which means a move is active.
            return ActiveCombatMove.AllowsInputBuffering;
        }

        private float GetCMMultiplier(string CMName)
        {
            // Dodge is matched by its exact name and checked first; any other name containing
            // "Secondary" uses the secondary multiplier.
            if (CMName == "IvanDodge")
                return stats[Stat.DodgeStaminaCostMultiplier];
            else if (CMName.Contains("Secondary"))
                return stats[Stat.SecondaryAttackCostMultiplier];
            else
                return 1f;
        }
    }
}
