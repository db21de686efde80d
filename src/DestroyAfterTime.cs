/*
 * Counts up the entity's elapsed game time on each update and recycles the GameObject once that
 * total reaches Duration.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

public class DestroyAfterTime : YagaBehaviour
{
    public float Duration;
    float timeLapse;

    public override void OnUpdate()
    {
        base.OnUpdate();
        timeLapse += YagaTime.GetElapsedGameTime(entity);
        if (timeLapse >= Duration)
        {
            // Resetting the timer lets a recycled object start counting from zero when it is
            // reused.
            timeLapse = 0f;
            gameObject.Recycle();
        }
    }
}
