/*
 * Each update, once Globals exists, sets local x to ParallaxOffset times the camera's world x
 * minus this object's, keeping local y and z.
 */
using yaga.code.engine;
using yaga.code.game.utils;
using UnityEngine;

public class ParallaxBehaviour : YagaBehaviour
{
    public float ParallaxOffset = 0.025f;

    public override void OnUpdate()
    {
        if (Globals.Instance)
        {
            float dx;

            dx = Globals.Instance.InGameCamera.transform.position.x - transform.position.x;
            transform.localPosition = new Vector3(dx * ParallaxOffset, transform.localPosition.y, transform.localPosition.z);
        }
    }
}
