/*
 * Runs one of the boss's weapon-specific melee moves and keeps running until that move is no
 * longer active. OnExecute resolves the actor (the Combatant, or the agent when none is set) and
 * caches its components. It fails if any of the four Koschei melee moves is cooling down.
 * Otherwise it maps the current weapon to a move name and animation, starts the move, pushes the
 * character stats and clears any current pathfinding path. OnUpdate then polls
 * CombatMoves.HasActiveMove with the stored move name.
 */
using NodeCanvas.Framework;
using UnityEngine;
using ParadoxNotion.Design;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.ui;

namespace yaga.code.game.nodecanvas
{
    [Category("Yaga")]
    [Icon("yaga")]
    [Name("Koschei Melee Attack")]
    public class KoscheiMeleeAttack : ActionTask
    {
        public BBParameter<UnityEngine.GameObject> Combatant;
        public BBParameter<UnityEngine.GameObject> Target;
        public BBParameter<LayerMask> TargetLayer;
        
        private CharacterStats charStats;
        protected Entity entity;
        private CombatMoves combatMoves;
        /// <summary>
        /// OnExecute sets this and OnUpdate reads it, so polling depends on OnExecute having chosen
        /// a move.
        /// </summary>
        private string CombatMove;
        
        private KoscheiBehaviour koscheiBehaviour;

        protected override string info
        {
            get { return "Koschei Melee: <b></b> against " + Target; }
        }
        
        protected override void OnExecute()
        {
            UnityEngine.GameObject actor = Combatant.value ?? agent.gameObject;
            charStats = actor.GetComponent<CharacterStats>();
            combatMoves = actor.GetComponent<CombatMoves>();
            entity = actor.GetComponent<Entity>();
            koscheiBehaviour = actor.GetComponent<KoscheiBehaviour>();
            
            
            // All four names are tested, so a cooldown on any weapon's move makes the task fail
            // whatever weapon is current.
            if(combatMoves.IsCombatMoveInCooldown("KoscheiMeleeAxe") ||
               combatMoves.IsCombatMoveInCooldown("KoscheiMeleeLongSword") ||
               combatMoves.IsCombatMoveInCooldown("KoscheiMeleeShortSword") ||
               combatMoves.IsCombatMoveInCooldown("KoscheiMeleeMace")) {
                EndAction(false);
                return;
            }
            
            
            UnityEngine.Transform target = null;
            // With no Target bound, target stays null and is passed to ExecuteCombatMove as is.
            if(!Target.isNull)
            {
                target = Target.value.transform;
            }
            LayerMask targetLayer = TargetLayer.value;
            string animation = null;
            switch(koscheiBehaviour.CurrentWeapon)
            {
                case KoscheiWeaponType.KoscheiWeaponTypeAxe:
                    CombatMove = "KoscheiMeleeAxe";
                    animation = "attack_axe";
                    break;
                case KoscheiWeaponType.KoscheiWeaponTypeMace:
                    CombatMove = "KoscheiMeleeMace";
                    animation = "attack_mace";
                    break;
                case KoscheiWeaponType.KoscheiWeaponTypeLongsword:
                    CombatMove = "KoscheiMeleeLongSword";
                    animation = "attack_longsword";
                    break;
                case KoscheiWeaponType.KoscheiWeaponTypeShortsword:
                    CombatMove = "KoscheiMeleeShortSword";
                    animation = "attack_shortsword";
                    break;
            }
            
            // A weapon value outside the four cases leaves animation null, and the task fails
            // before any move starts.
            if (animation == null)
            {
                EndAction(false);
                return;
            }
            combatMoves.ExecuteCombatMove(CombatMove, animation, targetLayer, target, false);
            charStats.PushStats();
            
            PathfinderBehaviour pathfinderBehaviour = actor.GetComponent<PathfinderBehaviour>();
            if (pathfinderBehaviour)
            {
                pathfinderBehaviour.DestroyCurrentPath();
            }
        }
        
        protected override void OnUpdate()
        {
            base.OnUpdate();
            if(!combatMoves.HasActiveMove(CombatMove)) {
                EndAction(true);
            }
        }
    }
}
