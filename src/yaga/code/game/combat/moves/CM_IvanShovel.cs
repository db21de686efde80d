/*
 * Drives the shovel move, which either redirects to a dig move at a nearby dig site or burrows
 * Ivan underground while the secondary input is held. OnCombatMoveStart chooses the path; for
 * burrowing it disables stamina regeneration and adds a stat modifier keyed by EntityId. When
 * StartAnim completes, the loop animation starts, an Underground event is posted and the active
 * moves of nearby enemies are cancelled. OnUpdate drains stamina and calls EndLoop once the hold
 * ends. Cancel and end both restore regeneration, remove the modifier and call EndLoop.
 */
using Spine.Unity;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using static yaga.code.game.Strings;
using yaga.code.game.user_data;
using yaga.code.game.utils;
using yaga.code.game.scriptableobjects.crafting;

namespace yaga.code.game.combat.moves
{
    class CM_IvanShovel : CombatMoveScript
    {
        public float DrainRate = 5f;
        public float DiggingRadius = 1f;
        public string StartAnim;
        public string LoopAnim;
        public string EndAnim;
        [YagaProperty(typeof(Strings.AnimationEvents))]
        public string AnimEventUnderground;

        

        [UnityEngine.Header("Digging Feature")]
        public LayerMask DiggingLayerMask;
        public string DiggingTargetTag;

        private InputData inputData;
        private uint buttonId;
        /// <summary>
        /// Overlap buffer of up to 10 colliders, allocated on first use and reused across checks.
        /// </summary>
        Collider2D[] hits;
        private CharacterStats stats;
        private EnhancementDefinition oreEnhancement;
        private PlayerStaminaController staminaController;





        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();

            inputData = sourceEntity.GetComponent<InputData>();
            buttonId = inputData.LastButtonPressedId;
            stats = sourceEntity.GetComponent<CharacterStats>();

            Weapon Tool = YagaGame.CurrentGame.Player.Inventory.EquippedTool;
            if (Tool == null)
            {
                sourceEntity.GetComponent<IvanCombatMoves>().ForceCancelActiveMove(true);
                return;
            }

            // A dig site within DiggingRadius takes priority: the IvanDigg move is executed and
            // handed the site as its target, and this method returns before any stamina setup.
            var diggSite = CheckIfNearDiggSite();
            if(diggSite)
            {
                var combat = sourceEntity.GetComponent<IvanCombatMoves>();
                combat.ExecuteCombatMove("IvanDigg", "shovel_dig");
                combat.ActiveCombatMove.GetComponent<CM_Digg>().TargetEntity = diggSite;
                return;
            }

            oreEnhancement = Globals.Content.Enhancements.GetById(Tool.Data.GetOreEnhancementId());
            staminaController = sourceEntity.GetComponent<PlayerStaminaController>();
            if (staminaController)
            {
                staminaController.DisableStaminaRegeneration();
            }
            stats.AddStatMod(EntityId.ToString(), Stat.StaminaRecoveryRate, 0, 0);
        }

        

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
            if (animationName == StartAnim && eventName == "Complete")
            {
                StartLoop();
                ShouldEnterUnderground(true);
            }

            
        }

        
        /// <summary>
        /// Posts an Underground event carrying the flag; only entering also cancels enemy attacks.
        /// </summary>
        private void ShouldEnterUnderground(bool shouldEnter)
        {
                
             sourceEntity.PostSelfEvent(YagaEvents.Underground, new UndergroundEventArgs
             {
                 Enabled = shouldEnter
             });  
            

            if (shouldEnter)
            {
                CancelEnemiesAttacks();
            }
        }

        private void CancelEnemiesAttacks()
        {
            int size;
            int radius = 10;
            // Searches a fixed 10-unit radius with this move's targetMask; size reports how many
            // entries of allEnemies are valid.
            var allEnemies = YagaPhysics.GetAllEnemies(sourceEntity.transform.position, radius, targetMask, out size);
            for (int i = 0; i < size; i++)
            {
                var enemyCombatMoves = allEnemies[i].GetComponent<CombatMoves>();
                if (enemyCombatMoves && enemyCombatMoves.ActiveCombatMove)
                {
                    // Summoning moves are left running; every other active move of a nearby enemy
                    // is force-cancelled.
                    if (enemyCombatMoves.ActiveCombatMove.Settings.SummoningCM) continue;

                    enemyCombatMoves.ForceCancelActiveMove();
                }
            }
        }


        void StartLoop()
        {

            ChangeEntityAnimation(LoopAnim, true);
            
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            bool secondaryIsPressed = inputData.SecondaryIsPressed;


            // Stamina drains every frame here, before the release check, at DrainRate times the
            // ore multiplier per second of game time.
            float drainAmount = DrainRate * oreEnhancement.DamageMods.StaminaCostMultiplier;
            stats.RecoverStamina(-drainAmount * YagaTime.GetElapsedGameTime(sourceEntity));
            if (!secondaryIsPressed || (secondaryIsPressed && buttonId != inputData.LastButtonPressedId || stats.CurrentStamina <= 0) || YagaGame.CurrentGame.Player.Inventory.EquippedTool == null)
            {
                EndLoop();
            }
        }

        public void EndLoop()
        {
            // EndLoop runs on every frame after release, so skipping it while EndAnim is already
            // playing keeps the Underground event and the end animation from being triggered
            // again.
            if (state.CurrentAnimationName != null && state.CurrentAnimationName != EndAnim)
            {
                ShouldEnterUnderground(false);
                ChangeEntityAnimation(EndAnim, false);
            }
        }

        Entity CheckIfNearDiggSite()
        {
            if (hits == null)
            {
                hits = new Collider2D[10];
            }
            // The returned count is capped by the 10-slot buffer, so no more than 10 colliders are
            // examined.
            int numberCollided = Physics2D.OverlapCircleNonAlloc(sourceEntity.transform.position, DiggingRadius, hits, DiggingLayerMask);
            if (numberCollided == 0) return null;

            for (int i = 0; i < numberCollided; i++)
            {
                var hit = hits[i];
                if (hit == null) continue;
                var entity = hit.GetComponent<Entity>();
                if (entity && entity.HasTag(DiggingTargetTag))
                {
                    // The first entity carrying DiggingTargetTag wins; null means no dig site is
                    // in range.
                    return entity;
                }
            }
            return null;
        }

        public override void OnCanceled()
        {
            base.OnCanceled();
            if (staminaController)
            {
                staminaController.EnableStaminaRegeneration();
            }
            stats.RemoveStatMod(EntityId.ToString());
            // EndLoop also brings the entity back above ground unless the end animation is already
            // playing.
            EndLoop();
        }

        public override void OnCombatMoveEnd()
        {
            base.OnCombatMoveEnd();

            if (staminaController)
            {
                staminaController.EnableStaminaRegeneration();
            }
            stats.RemoveStatMod(EntityId.ToString());
            EndLoop();
        }
    }
}
