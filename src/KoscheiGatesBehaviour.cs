/*
 * Runs Koschei's gate props, which come in two roles. A spawner gate waits for its "appear"
 * animation to complete. It then spawns the Steed prefab at its own position, faces it by
 * RightOrientation, hands it TargetGate and plays "disappear". A non-spawner gate is the steed's
 * destination. It turns on its circle collider at start, mirrors itself when facing left, and
 * settles into a looping "idle" after appearing.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.components;
using yaga.code.game.utils;
using yaga.code.engine.systems;

public class KoscheiGatesBehaviour : YagaBehaviour
{
    public GameObject Steed;

    /// <summary>
    /// Picks the role; it is read in Start and again on every appear completion.
    /// </summary>
    public bool Spawner;
    public bool RightOrientation;
    [HideInInspector]
    public GameObject TargetGate;

    // Use this for initialization
    void Start()
    {
        if (!Spawner)
        {
            // The steed's overlap check finds TargetGate through its collider, so only a gate with
            // this collider enabled can be reached and dismissed by the steed.
            GetComponent<CircleCollider2D>().enabled = true;
            if (!RightOrientation)
            {
                // A negative x scale mirrors a left-facing gate; right-facing gates keep the
                // prefab's scale.
                transform.localScale = new Vector2(-1, 1);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
    {
        base.OnSelfEvent(eventId, eventArgs);

        switch (eventId)
        {
            case AnimationChangedEvent.ID:
                var animData = eventArgs as AnimationEventArgs;

                // Only completion of the appear animation matters here; any other animation name
                // or event falls through.
                if (animData.AnimationName == "appear" && animData.AnimationEvent == "Complete")
                {
                    //if the object is the spawner, spawn the real steed and deactivate itsef
                    if (Spawner)
                    {
                        var spawnedSteed = (GameObject)Steed.Spawn(transform.position);
                        var movementData = spawnedSteed.GetComponent<MovementData>();
                        // The steed's facing comes from the spawner's flag, so a spawner with
                        // RightOrientation true sends the steed to the right.
                        movementData.Facing = RightOrientation ? Vector2.right : Vector2.left;
                        spawnedSteed.GetComponent<KoscheiSteedBehaviour>().TargetGate = TargetGate;
                        entity.PostSelfEvent(
                            EntityChangeAnimationEvent.ID,
                            new AnimationChangingEventArgs
                            {
                                AnimationName = "disappear",
                                Loop = false,
                                DoNothingIfSameAnimation = true,
                            });
                    }
                    //if the object is not the spawner, the object must have been spawned, play the idle animation
                    else
                    {
                        entity.PostSelfEvent(
                            EntityChangeAnimationEvent.ID,
                            new AnimationChangingEventArgs
                            {
                                AnimationName = "idle",
                                Loop = true,
                                DoNothingIfSameAnimation = true,
                            });
                    }
                }
                break;
        }
    }

}
