/*
 * While the bearer's active combat move has the TargetCombatMove name, each Update buff event
 * drags nearby entities no heavier than the bearer towards it. Strength comes from
 * AttractionForceCurve sampled by closeness and scaled by AttractionScale and elapsed game time.
 * It is applied by moving transforms directly rather than through pushback events. OnApply caches
 * the bearer's CombatMoves, transform and stats, and a ten-slot collider buffer is created on
 * first use.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    /// <summary>
    /// Pulls entities no heavier than the target towards it while the given combat move is active
    /// </summary>
    class PullTowardsSelfOnCM : BuffEffect
    {
        [Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
        public string TargetCombatMove;

        public float Radius = 3;
        public float AttractionScale = 1;
        public AnimationCurve AttractionForceCurve;
        public LayerMask AttractionLayer;

        private string uniqueName = "FoolishSickleBehavior";
        private CombatMoves cm;
        private Transform IvanTransform;
        private Collider2D[] hits;
        private Entity buffTargetEntity;
        private CharacterStats playerStats;
       

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            this.buffTargetEntity = buffTarget;
            this.cm = buffTarget.GetComponent<CombatMoves>();
            this.IvanTransform = buffTarget.transform;
            this.playerStats = buffTarget.GetComponent<CharacterStats>();
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            base.OnBuffEvent(eventId, buffTarget, other, hitResults);
            
            // The Unity null checks on cm and its active move keep the name comparison from
            // running when no move is active.
            if(eventId == BuffEvent.Update && this.cm && this.cm.ActiveCombatMove && (this.cm.ActiveCombatMove.Settings.Name == TargetCombatMove))
            {
                PullCLoseEnemies();
            }
        }
        private void PullCLoseEnemies()
        {
            if(hits == null)
            {
                this.hits = new Collider2D[10];
            }
            // At most 10 colliders are handled, and entries past hitcount may still hold colliders
            // from an earlier call, so only the first hitcount entries are read.
            int hitcount = Physics2D.OverlapCircleNonAlloc(IvanTransform.position, Radius, hits, AttractionLayer);
            YagaDebug.DrawCircle(IvanTransform.position, Radius, Color.red);
            if (hitcount > 0)
            {
                for (int i = 0; i < hitcount; i++)
                {
                    var hit = hits[i];
                    if (hit)
                    {
                        var entity = hit.GetComponent<Entity>();
                        var stats = hit.GetComponent<CharacterStats>();
                        // An entity of equal weight is still pulled. Heavier entities, and
                        // anything lacking either Entity or CharacterStats, are skipped.
                        if ( entity && stats && playerStats
                            && playerStats[Stat.Weight] >= stats[Stat.Weight])
                        {
                            float dist = Vector2.Distance(this.IvanTransform.position, entity.transform.position);
                            // The overlap reports colliders that touch the circle, so an entity's
                            // centre can lie beyond Radius. This check keeps (Radius - dist) /
                            // Radius within 0 to 1.
                            if (dist <= this.Radius)
                            {
                                var targetDirection = this.IvanTransform.transform.position - entity.transform.position;
                                // The curve input is 0 at the edge and 1 at the centre. For
                                // example, Radius 3 and dist 1.5 sample the curve at 0.5, and that
                                // value times AttractionScale is the speed per unit of game time.
                                float attractionMulByDistance = AttractionForceCurve.Evaluate((Radius - dist)/ Radius) * AttractionScale;
                                Vector2 motion = (Vector2)targetDirection.normalized * attractionMulByDistance;
                                entity.transform.position += (Vector3)(motion * YagaTime.GetElapsedGameTime(this.buffTargetEntity));
                            }
                        }
                    }

                }
            }
        }
        

    }
}
