/*
 * Kikimora spear variant that becomes a pathfinding obstacle at the fall animation's "Peak" rather
 * than at "Complete", and at that point also spawns the landing effect and the damager. It
 * replaces the base event handling entirely, since base.OnSelfEvent is not called.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    internal class KikimoraSlowSpearBehaviour : KikimoraSpearBehaviour
    {
        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == EventId.Animation_Event)
            {
                AnimationEventArgs args = eventArgs as AnimationEventArgs;
                if (args.AnimationName == FallAnimation)
                {
                    if (args.AnimationEvent == "Peak")
                    {
                        // Registering as an obstacle here makes pathfinding recalculate at the
                        // moment the spear strikes.
                        AddAsObstacle();

                        if (OnLandVFX)
                        {
                            OnLandVFXInstance = OnLandVFX.Spawn();
                            OnLandVFXInstance.transform.position = this.futurePlayerPos;
                        }

                        SpawnDamager();
                        hasLanded = true;
                    }
                    else if (args.AnimationEvent == "Complete")
                    {
                        entity.PostSelfEvent(EventId.Animation_Change, new AnimationChangingEventArgs
                        {
                            AnimationName = "idle",
                            Loop = true
                        });
                    }
                }
            }

            // On a hit, the landing effect's entities are sent to their death state and the
            // obstacle is removed, the same steps as the base OnHit.
            if(eventId == EventId.Entity_Hit)
            {
                if (OnLandVFXInstance)
                {
                    KikimoraPoisonManagerVFX manager = OnLandVFXInstance.GetComponent<KikimoraPoisonManagerVFX>();
                    if (manager)
                    {
                        manager.GoToDeathState();
                    }
                }
                RemoveAsObstacle();
            }
        }

    }
}
