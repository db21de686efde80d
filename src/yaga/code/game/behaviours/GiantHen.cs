/*
 * Giant hen boss AI whose state is a set of flags, so several states can hold at once, for example
 * AttackMode together with WaitIdle. It starts sitting with the road blocker active. Being hit
 * while sitting removes the blocker and enters attack mode, and the hen gets up. In attack mode
 * each update tracks the nearest visible enemy and cycles between idle, stomp, walking toward the
 * enemy and random walks, with melee or stomp in close range. Animation, combat-move-finished and
 * pathfinder-finished events end getting up, attacks and walks. GiantHenNPC uses RemoveRoadBlocker
 * and GoToLocation to walk it to a spot where it sits down again and reports ReachedTarget.
 */
using System;
using System.Collections.Generic;
using yaga.code.engine;
using yaga.code.engine.unityextensions;
using yaga.code.game.combat;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.behaviours
{
    public class GiantHen : YagaBehaviour
    {
        private GiantHenNPC henNPC;

        public float MinIdleTime = 1.0f;
        public float MaxIdleTime = 2.0f;

        public float VisionRange = 10.0f;
        public float StompRange = 5.0f;
        public float MeleeRange = 2.0f;

        /// <summary>
        /// Chance, when an idle period ends with an enemy present, of trying a stomp instead of
        /// walking toward it; 0.3 means a roll of 0.3 or below, about 30%, tries to stomp.
        /// </summary>
        [Range(0, 1)]
        public float StompOrWalkTowardsEnemy;

        /// <summary>
        /// Chance inside MeleeRange of a melee attack rather than a stomp; with 0.6, a roll of 0.4
        /// melees and 0.7 stomps.
        /// </summary>
        [Range(0, 1)]
        public float MeleeOrStomp;

        public float MaxWalkingDuration = 3.0f;
        public float MinWalkingDuration = 1.0f;

        /// <summary>
        /// Length in game time of the current random walk, rolled again each time
        /// EnterMovingRandomly runs.
        /// </summary>
        private float currentWalkDuration = 3.0f;

        public LayerMask EnemyLayer;
        public LayerMask EnvironmentLayer;
        public GameObject RoadBlocker;
        private float idleTime;

        private PathfinderBehaviour pathfinder;
        private CombatMoves combatMoves;

        /// <summary>
        /// Each HenState value is a separate bit, so states combine; AttackMode|WaitIdle is 1|8 =
        /// 9.
        /// </summary>
        [EnumFlag]
        public HenState CurrentState;
        [Flags]
        public enum HenState
        {
            AttackMode         = 1,
            SittingDown        = 1 << 1,
            GettingUp          = 1 << 2,
            WaitIdle           = 1 << 3,
            WalkingTowardsEnemy= 1 << 4,
            WalkingRandomly    = 1 << 5,
            WalkingTowardsLocation = 1 << 6,
            Attacking          = 1 << 7
        }
        
        /// <summary>
        /// Rebuilt on every update by GetEnemy, so it holds at most one transform.
        /// </summary>
        private List<Transform> currentEnemies;
        private const string UniqueName = "giant_hen";
        /// <summary>
        /// Run when the getting-up animation ends outside attack mode; GoToLocation sets it.
        /// </summary>
        private Action onFinishedGettingUp;
        override public void GetReferences()
        {
            base.GetReferences();
            pathfinder = GetComponent<PathfinderBehaviour>();
            combatMoves = GetComponent<CombatMoves>();
            henNPC = GetComponent<GiantHenNPC>();
            // SitDown replaces the whole state, so the hen starts as SittingDown only, with the
            // road blocker active.
            SitDown();
            AddRoadBlocker();
            currentEnemies = new List<Transform>();
        }
        private void EnterAttackMode()
        {
            //If the body was blocking the way, we need to clear it
            RemoveRoadBlocker();

            // AddState keeps the other bits, and GetUp adds GettingUp, which blocks attack
            // decisions until the animation ends.
            AddState(HenState.AttackMode);
            GetUp();
        }
        public void GoToLocation( Vector2 destination)
        {
            RemoveState(HenState.SittingDown);
            GetUp();
            // The pathfinding target is only set once getting up finishes. If AttackMode is set at
            // that moment, melee starts instead and this callback does not run.
            onFinishedGettingUp = () => {
                pathfinder.PathfindingTarget = destination;
                AddState(HenState.WalkingTowardsLocation);
            };
        }
        public void AddRoadBlocker()
        {
            if(RoadBlocker)
                RoadBlocker.SetActive(true);
        }
         public void RemoveRoadBlocker()
        {
            if (RoadBlocker)
                RoadBlocker.SetActive(false);
        }

        private void SetState(HenState state)
        {
            CurrentState = state;
        }

        private void AddState(HenState state)
        {
            // Sets the bits of state and leaves all others alone.
            CurrentState |= state;
        }

        private void RemoveState(HenState state)
        {
            // Clears only the bits of state; for example, 9 with WaitIdle (8) removed becomes 1.
            CurrentState &= ~state;
        }

        public bool HasState(HenState state)
        {
            // True only if every bit of state is set, which for a single flag means that flag is
            // on.
            return (CurrentState & state) == state;
        }

        /// <summary>
        /// True as soon as any one of the given flags is set; false for an empty list.
        /// </summary>
        private bool HasAnyState(params HenState[] states)
        {
            foreach (var state in states)
            {
                if (HasState(state))
                {
                    return true;
                }
            }

            return false;
        }

        private void GetEnemy()
        {
            // Cleared first, so without a valid target the list stays empty for this update.
            currentEnemies.Clear();

            GameObject enemy = YagaPhysics.GetClosestVisibleTarget(transform.position, VisionRange, EnemyLayer, EnvironmentLayer);

            if (enemy == null)
            {
                return;
            }

            CharacterStats enemyStats = enemy.GetComponent<CharacterStats>();
            // Invisible or underground targets are ignored, as if no enemy had been seen.
            if (enemyStats.IsInvisible || enemyStats.IsUnderground)
                return;

            currentEnemies.Add(enemy.transform);
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            GetEnemy();

            // Attack decisions come first; the random-walk timer below runs whether or not the hen
            // is in attack mode.
            if (HasState(HenState.AttackMode))
            {
                HandleAttackMode();
            }

            if(HasState(HenState.WalkingRandomly))
            {
                // A random walk ends when currentWalkDuration of game time has passed or when the
                // pathfinder reports it is finished, whichever comes first.
                walkTimelapse += YagaTime.GetElapsedGameTime(entity);
                if (walkTimelapse >= currentWalkDuration)
                {
                    RemoveState(HenState.WalkingRandomly);
                    EnterIdle();
                }
            }
            
        }

        private void HandleAttackMode()
        {
            if (HasState(HenState.SittingDown))
            {
                HandleSittingDown();
            }
            if (HasState(HenState.WaitIdle))
            {
                HandleIdle();
            }
            if (HasState(HenState.WalkingTowardsEnemy))
            {
                HandleWalkingTowardsEnemy();
            }

            //If we are in the middle of something, don't override
            if (HasAnyState(HenState.WaitIdle, HenState.WalkingRandomly, HenState.Attacking, HenState.GettingUp))
            {
                return;
            }

            //Do Melee
            foreach (Transform enemy in currentEnemies)
            {
                // The distance comes from YagaMath.IsometricDistanceHack, here and in every other
                // range check in this class.
                float dist = YagaMath.IsometricDistanceHack(enemy.transform.position, transform.position);
                if (dist < MeleeRange)
                {
                    // The roll is compared with MeleeOrStomp; when the value is 1 every close
                    // enemy is met with melee, and when it is 0 only a roll of exactly 0 does.
                    float chance = UnityEngine.Random.Range(0.0f, 1.0f);
                    if (chance <= MeleeOrStomp)
                    {
                        StartMelee(enemy.transform);
                    }
                    else
                    {
                        StartStomp(enemy.transform);
                    }
                }
            }

        }


        private void StartStomp( Transform enemy = null  )
        {
            ExecuteMove("GiantHenStomp", "stomp", enemy);
        }
        private void StartMelee( Transform enemy = null )
        {
            ExecuteMove("GiantHenMelee", "melee_attack", enemy);
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);

            switch(eventId)
            {
                // Attacking is cleared and idle starts without replaying the idle animation. The
                // pathfinder that ExecuteMove switched off is turned back on.
                case Entity.EventCombatMoveFinished:
                    if (HasState(HenState.Attacking))
                    {
                        RemoveState(HenState.Attacking);
                        EnterIdle(false);
                        pathfinder.enabled = true;
                    }

                    break;
                case Entity.EventPathfinderFinished:
                    if (HasState(HenState.WalkingRandomly))
                    {
                        RemoveState(HenState.WalkingRandomly);
                        EnterIdle();
                    }
                    // On arrival SitDown overwrites every flag, AttackMode included, and the road
                    // blocker comes back; the NPC is only told when its component is still
                    // enabled.
                    if (HasState(HenState.WalkingTowardsLocation))
                    {
                        RemoveState(HenState.WalkingTowardsLocation);
                        SitDown();
                        AddRoadBlocker();

                        if(henNPC != null && henNPC.enabled)
                        {
                            henNPC.ReachedTarget();
                        }

                    }

                    break;
                case Entity.EventDeath:
                    // Once disabled, this component stops making decisions after death.
                    enabled = false;
                    break;
                    
                case Game.Events.AnimationChanged:
                    {
                        AnimationEventArgs eventAnim = eventArgs as AnimationEventArgs;
                        // Getting up ends on either a completed or an interrupted
                        // "getting_on_feet" animation, and only while GettingUp is set.
                        if (HasState(HenState.GettingUp) && eventAnim.AnimationName == "getting_on_feet")
                        {
                            if (eventAnim.AnimationEvent == "Complete" || eventAnim.AnimationEvent == "Interrupted")
                            {
                                RemoveState(HenState.GettingUp);
                                // In attack mode the hen melees the closest enemy at once; with no
                                // enemy the target passed is null.
                                if (HasState(HenState.AttackMode))
                                {
                                    //Start attacking on getting up
                                    StartMelee(GetClosestEnemy(out float dist));
                                }
                                else if(onFinishedGettingUp != null)
                                {
                                    onFinishedGettingUp();
                                }
                            }
                        }
                        // Once the sitting animation completes, a looping "sitting_idle" animation
                        // follows.
                        if (HasState(HenState.SittingDown) && eventAnim.AnimationName == "sitting_on_ground")
                        {
                            if (eventAnim.AnimationEvent == "Complete")
                            {
                                entity.PostSelfEvent(Game.Events.EntityAnimPost, new AnimationChangingEventArgs
                                {
                                    AnimationName = "sitting_idle",
                                    Loop = true
                                });
                            }
                        }

                    }

                    break;
                case Entity.EventHit:
                    // Only a hit while sitting starts attack mode; hits in any other state change
                    // nothing here.
                    if (HasState(HenState.SittingDown))
                    {
                        RemoveState(HenState.SittingDown);
                        EnterAttackMode();
                    }
                    break;


            }
        }
        private void HandleWalkingTowardsEnemy()
        {
            float targetDist = 0;
            // The pathfinder target follows the closest enemy on every update.
            Transform target = GetClosestEnemy(out targetDist);
            if(target)
            {
                pathfinder.PathfindingObjectTarget = target.gameObject;
            }
            else
            {
                RemoveState(HenState.WalkingTowardsEnemy);
                // WaitIdle is added without EnterIdle, so idleTime keeps whatever is left from the
                // last idle period; if that is already negative, the next decision comes on the
                // next update.
                AddState(HenState.WaitIdle);
            }
        }
        private void HandleWalkingRandomly()
        {
            // The random target lies within 3 units of the current position on each axis.
            Vector2 target = new Vector2( transform.position.x + UnityEngine.Random.Range(-3f, 3f) , transform.position.y + UnityEngine.Random.Range(-3f, 3f) ); 
            pathfinder.PathfindingTarget = target;
        }
        private void HandleSittingDown()
        {

            foreach(Transform enemy in currentEnemies)
            {
                float dist = YagaMath.IsometricDistanceHack(enemy.transform.position, transform.position);
                // Any tracked enemy within VisionRange makes the hen get up.
                if (dist < VisionRange)
                {
                    //Get Up
                    RemoveState(HenState.SittingDown);
                    GetUp();
                }
            }
        }

        private void HandleIdle()
        {
            // The idle countdown uses game time for this entity.
            idleTime -= YagaTime.GetElapsedGameTime(entity);
            if (idleTime < 0)
            {
                // With no enemy the hen wanders instead of waiting again.
                if (currentEnemies.Count == 0)
                {
                    //No enemies: Start walking
                    RemoveState(HenState.WaitIdle);
                    EnterMovingRandomly();
                    return;
                }
                
                float chance = UnityEngine.Random.Range(0.0f, 1.0f);
                // With StompOrWalkTowardsEnemy at 0.25, a roll of 0.2 tries to stomp and 0.5 walks
                // toward the enemy.
                if (chance <= StompOrWalkTowardsEnemy)
                {
                    RemoveState(HenState.WaitIdle);
                    TryToStomp();
                }
                else
                {
                    RemoveState(HenState.WaitIdle);
                    EnterMovingTowardsEnemy();
                }
            }
        }

        private void EnterMovingTowardsEnemy()
        {
            AddState(HenState.WalkingTowardsEnemy);
        }

        private float walkTimelapse;
        private void EnterMovingRandomly()
        {
            AddState(HenState.WalkingRandomly);
            walkTimelapse = 0;
            // The new walk lasts between MinWalkingDuration and MaxWalkingDuration, 1 to 3 by
            // default.
            currentWalkDuration = UnityEngine.Random.Range(MinWalkingDuration, MaxWalkingDuration);
            HandleWalkingRandomly();
        }
        private void TryToStomp()
        {
            float closestDist = 0.0f;
            Transform closest = GetClosestEnemy(out closestDist);
            // A stomp needs an enemy closer than StompRange. With the defaults (StompRange 5,
            // VisionRange 10), an enemy at distance 7 leads to a random walk instead.
            if (closest != null && closestDist < StompRange)
            {
                StartStomp(closest);
            }
            else
            {
                //No Enemies got close, walk randomly
                EnterMovingRandomly();
            }
        }

        private void ExecuteMove(string moveName , string animName, Transform target)
        {
            AddState(HenState.Attacking);
            // The move targets the "Player" layer, built as a one-bit mask from that layer's
            // index.
            combatMoves.ExecuteCombatMove(moveName, animName, 1 << (LayerMask.NameToLayer("Player")), target);
            // The current path is dropped and the pathfinder disabled, so the hen stands still
            // during the move until EventCombatMoveFinished enables it again.
            pathfinder.DestroyCurrentPath();
            //We use this to control the pathfinder and disable attack when not in a postition
            pathfinder.enabled = false;
        }
        private Transform GetClosestEnemy( out float distance)
        {
            Transform closest = null;
            // With no enemies the loop never runs, so the result is null and distance stays
            // float.MaxValue.
            distance = float.MaxValue;

            foreach (Transform enemy in currentEnemies)
            {
                float dist = YagaMath.IsometricDistanceHack(enemy.transform.position, transform.position);
                if (dist < distance)
                {
                    closest = enemy;
                    distance = dist;
                }
            }

            return closest;
        }

        private void EnterIdle(bool playAnimation = true)
        {
            AddState(HenState.WaitIdle);
            if (playAnimation)
            {
                entity.PostSelfEvent(Game.Events.EntityAnimPost, new AnimationChangingEventArgs
                {
                    AnimationName = "idle",
                    Loop = true
                });
            }

            // Each idle period lasts a random time between MinIdleTime and MaxIdleTime, 1 to 2 by
            // default.
            idleTime = UnityEngine.Random.Range(MinIdleTime, MaxIdleTime);
            pathfinder.DestroyCurrentPath();
        }
        
        private void GetUp()
        {
            // CharacterState is on while the hen is standing and off while it sits.
            GetComponent<CharacterState>().enabled = true;
            AddState(HenState.GettingUp);
            entity.PostSelfEvent(Game.Events.EntityAnimPost, new AnimationChangingEventArgs
            {
                AnimationName = "getting_on_feet",
                Loop = false
            });
        }

        private void SitDown()
        {
            GetComponent<CharacterState>().enabled = false;
            // SetState rather than AddState, so sitting down clears every other flag.
            SetState(HenState.SittingDown);
            entity.PostSelfEvent(Game.Events.EntityAnimPost, new AnimationChangingEventArgs
            {
                AnimationName = "sitting_on_ground",
                Loop = false
            });
        }
    }
}
