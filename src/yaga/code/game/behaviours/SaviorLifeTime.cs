/*
 * Gives a summoned helper a lifetime measured in game time. Update adds the entity's elapsed game
 * time each frame. Once Lifetime is reached while the helper still has willpower and is not in a
 * combat move, it runs away once. To do so it disables its behaviour tree and pathfinder and
 * starts EndCombatMoveID with EndAnimation. When EndAnimation completes during that retreat, the
 * object is recycled.
 */
using yaga.code.game.combat;
using yaga.code.engine;
using UnityEngine;
using yaga.code.game.utils;
using yaga.code.engine.UI;


namespace yaga.code.game.behaviours
{
    public class SaviorLifetime : YagaBehaviour
    {
        public float Lifetime = 15.0f;
        private float timelapse = 0;
        public string EndAnimation;
        public string EndCombatMoveID;

        private bool runningAway = false;
        private CombatMoves combatMoves;
        private NodeCanvas.BehaviourTrees.BehaviourTreeOwner behaviourTree;
        private CharacterStats charStats;
        private PathfinderBehaviour pathFinder;
        
        public SaviorLifetime()
        { }

        void Start()
        {
            behaviourTree = GetComponent<NodeCanvas.BehaviourTrees.BehaviourTreeOwner>();
            combatMoves = entity.GetComponent<CombatMoves>();
            charStats = GetComponent<CharacterStats>();
            pathFinder = GetComponent<PathfinderBehaviour>();
        }

        void Update()
        {
            timelapse += YagaTime.GetElapsedGameTime(entity);

            // With the default 15 s, a savior that is still mid-move at 15 s keeps waiting and
            // leaves on the first frame after the move ends.
            if(timelapse >= Lifetime && charStats.CurrentWillpower > 0 && !runningAway && !combatMoves.HasActiveMove())
            {
                // Set first and never cleared, so the retreat starts only once even though
                // timelapse keeps growing.
                runningAway = true;

                //work : disable next behaviours to avoid enemy detection
                if (behaviourTree)
                {
                    behaviourTree.enabled = false;
                }
                    
                if (pathFinder)
                {
                    pathFinder.enabled = false;
                }

                if (combatMoves)
                {
                    combatMoves.ExecuteCombatMove(EndCombatMoveID, EndAnimation);
                }

            }

        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            switch (eventId)
            {
                case YagaEvents.AnimationEvent:
                    var animArgs = eventArgs as AnimationEventArgs;
                    if (runningAway && animArgs.AnimationName == EndAnimation && animArgs.AnimationEvent == "Complete")
                    {
                        gameObject.Recycle();
                    }
                    break;
            }
        }
    }
}
