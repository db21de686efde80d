/*
 * Tries a parry when an attack from an entity tagged "ivan" is within ParryDistance. On execute it
 * scans the Damager layer around the agent and takes the first matching hit. For that hit it
 * starts the named combat move against the blackboard target and passes the parry animations to a
 * CM_MinionSmarterParry move if one is active. It also drops the agent's current path. With no
 * match it succeeds at once; otherwise it runs until CombatMoves stops reporting the move as
 * active.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.moves;
using yaga.code.game.components.attackdata;

namespace yaga.code.game.nodecanvas.action_tasks
{
    [Icon("yaga")]
    [Name("Try To Parry")]
    [Category("Yaga")]
    public class TryToParryAction : ActionTask
    {
        [RequiredField]
        public string CombatMoveName = null;
        [RequiredField]
        public string StartAnimation = null;
        [RequiredField]
        public string LoopAnimation = null;
        [RequiredField]
        public string EndAnimation = null;
        [RequiredField]
        public float ParryDistance = 0f;

        /// <summary>
        /// This buffer is allocated once at init and reused by every execute.
        /// </summary>
        private Collider2D[] hits;
        private CombatMoves combatMoves;

        protected override string OnInit()
        {
            hits = new Collider2D[10];
            combatMoves = agent.gameObject.GetComponent<CombatMoves>();
            return base.OnInit();
        }

        protected override void OnExecute()
        {
            base.OnExecute();
            var go = agent.gameObject;

            // Results land in the ten-slot buffer, so at most ten damagers are seen; the buffer
            // is cleared first so slots past the hit count stay null.
            System.Array.Clear(hits, 0, hits.Length);
            // The mask has only the bit for the layer named Damager, so only colliders on that
            // layer are returned.
            Physics2D.OverlapCircleNonAlloc(go.transform.position, ParryDistance, hits, (1 << LayerMask.NameToLayer("Damager")));

            bool didParry = false;
            foreach (var col in hits)
            {
                if (col == null || col.transform == null)
                {
                    continue;
                }
                var attackData = col.GetComponent<AttackData>();
                if (attackData == null)
                {
                    continue;
                }
                // Attacks whose source entity lacks the "ivan" tag are skipped.
                bool isIvan = attackData.SourceEntity.HasTag("ivan");
                if (!isIvan)
                {
                    continue;
                }


                // The blackboard variables target_layer and target are read only after a
                // qualifying hit is found.
                var layer = blackboard.GetValue<LayerMask>("target_layer");
                var target = blackboard.GetValue<GameObject>("target");
                combatMoves.ExecuteCombatMove(CombatMoveName, StartAnimation, layer, target.transform, false);
                var activeCM = combatMoves.ActiveCombatMove;
                // Animation names are copied only when the active move carries this component.
                var cm_mp = activeCM.GetComponent<CM_MinionSmarterParry>();
                if (cm_mp)
                {
                    cm_mp.AnimParryStart = StartAnimation;
                    cm_mp.AnimParryLoop = LoopAnimation;
                    cm_mp.AnimParryEnd = EndAnimation;
                    // The ending animations are replaced with the single EndAnimation, so the move
                    // ends on it.
                    activeCM.Settings.EndingAnimations.Clear();
                    activeCM.Settings.EndingAnimations.Add(EndAnimation);
                }
                var pfb = go.GetComponent<PathfinderBehaviour>();
                if (pfb)
                {
                    // The agent's current path is discarded once the parry begins.
                    pfb.DestroyCurrentPath();
                }
                didParry = true;
                // Only the first qualifying hit is handled.
                break;
            }
            if (!didParry)
            {
                EndAction(true);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // The task succeeds once CombatMoves no longer reports the named move as active.
            if(!combatMoves.HasActiveMove(CombatMoveName)){
                EndAction(true);
            }
        }

    }

}
