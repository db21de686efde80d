/*
 * Runs the held scythe whirlwind: while the secondary input stays held with the button that
 * started it, stamina drains each frame and a damager spawn event is posted at a fixed interval.
 * OnCombatMoveStart caches components, turns off stamina regeneration and adds a stat modifier
 * keyed by this move's EntityId. OnCanceled and OnCombatMoveEnd undo both with the same key.
 * OnUpdate asks for a forced cancel when the input, stamina or equipped tool check fails, and the
 * loop animation is replayed whenever it reports Complete.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.map_generation;
using yaga.code.game.user_data;
using yaga.code.game.utils;
using yaga.code.game.scriptableobjects.crafting;

namespace yaga.code.game.combat.moves
{
    public class CM_IvanScytheWhirlwind : CombatMoveScript
    {
        public float TimeBetweenDamagers = 0.1f;
        public float DrainRate = 5f;


        private InputData inputData;
        private uint buttonId;
        private BuffHolder buffHolder;
        private bool updateWhirlwind;
        private float timelapse;
        CharacterStats stats;
        private PlayerStaminaController staminaController;
        /// <summary>
        /// Looked up from the equipped tool's ore enhancement; its StaminaCostMultiplier scales
        /// DrainRate.
        /// </summary>
        private EnhancementDefinition oreEnhancement;


        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();

            inputData = sourceEntity.GetComponent<InputData>();
            buttonId = inputData.LastButtonPressedId;

            stats = sourceEntity.GetComponent<CharacterStats>();

            staminaController = sourceEntity.GetComponent<PlayerStaminaController>();

            Weapon Tool = YagaGame.CurrentGame.Player.Inventory.EquippedTool;
            // Without a tool the move is cancelled before oreEnhancement is set, so the drain
            // setup below is skipped.
            if (Tool == null)
            {
                sourceEntity.GetComponent<IvanCombatMoves>().ForceCancelActiveMove(true);
                return;
            }
            oreEnhancement = Globals.Content.Enhancements.GetById(Tool.Data.GetOreEnhancementId());


            if (staminaController)
            {
                staminaController.DisableStaminaRegeneration();
            }
            // The modifier is stored under the EntityId string, the same key RemoveStatMod uses on
            // cancel and end.
            stats.AddStatMod(EntityId.ToString(), Stat.StaminaRecoveryRate, 0, 0);

            updateWhirlwind = true;

           

           
        }

        public override void OnUpdate()
        {
           
            bool secondaryIsPressed = inputData.SecondaryIsPressed;
            // Cancels when the secondary input is released, when another button became the last
            // pressed, when stamina reaches zero or below, or when the tool is unequipped.
            if (!secondaryIsPressed || (secondaryIsPressed && inputData.LastButtonPressedId != buttonId) || (stats.CurrentStamina <= 0) || YagaGame.CurrentGame.Player.Inventory.EquippedTool == null)
            {
                sourceEntity.GetComponent<IvanCombatMoves>().ForceCancelActiveMove(true);
            }

            if (updateWhirlwind)
            {
                // Drain per second is DrainRate times the ore multiplier, scaled by frame time:
                // with multiplier 1.5 and a 0.02 s frame, 5 × 1.5 × 0.02 = 0.15 stamina leaves
                // this frame.
                float drainAmount = DrainRate * oreEnhancement.DamageMods.StaminaCostMultiplier;
                stats.RecoverStamina(-drainAmount * YagaTime.GetElapsedGameTime(sourceEntity));
                timelapse += YagaTime.GetElapsedGameTime(sourceEntity);
                if (timelapse > TimeBetweenDamagers)
                {
                    // Resetting to zero drops the overshoot, so with 0.016 s frames a damager
                    // spawns every 7 frames (0.112 s), not exactly every 0.1 s.
                    timelapse = 0f;
                    entity.PostSelfEvent(YagaEvents.SpawnDamager, null);
                }
            }

        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            if (animationName == "sickle_whirlwind_loop" && eventName == "Complete")
            {
                StartWhirlwindLoop();
            }
        }

        public override void OnCanceled()
        {
            base.OnCanceled();

            if (staminaController)
            {
                staminaController.EnableStaminaRegeneration();
            }
            Debug.Log("Remove Mod " + EntityId.ToString());
            stats.RemoveStatMod(EntityId.ToString());
            updateWhirlwind = false;
        }

        public override void OnCombatMoveEnd()
        {
            base.OnCombatMoveEnd();
            if (staminaController)
            {
                staminaController.EnableStaminaRegeneration();
            }
            Debug.Log("Remove Mod On CM End " + EntityId.ToString());
            stats.RemoveStatMod(EntityId.ToString());
            updateWhirlwind = false;
        }

        private void StartWhirlwindLoop()
        {
            ChangeEntityAnimation("sickle_whirlwind_loop", true);
            
        }

        private void EndWhirlwindLoop()
        {

            if (staminaController)
            {
                staminaController.EnableStaminaRegeneration();
            }
            stats.RemoveStatMod(EntityId.ToString());
            updateWhirlwind = false;

            ChangeEntityAnimation("ranged_end", false);
        }
    }
}
