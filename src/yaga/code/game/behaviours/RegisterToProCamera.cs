/*
 * Adds this object as a ProCamera2D target with its own follow smoothness once references are
 * gathered. On its Destroyed event it removes itself and puts back the smoothness values the
 * camera had before.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.utils;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.engine.UI;
using yaga.code.engine.audio;
using yaga.code.game.behaviours.llamatools.data;
using DG.Tweening;
using yaga.code.game.behaviours.dialogue;
using yaga.code.game.behaviours.dialogue.actors;

namespace yaga.code.game.behaviours
{
    class RegisterToProCamera : YagaBehaviour
    {

        /// <summary>
        /// Written into the camera's horizontal follow smoothness while this object is a target;
        /// FollowY does the same for the vertical axis.
        /// </summary>
        public float FollowX = 0.02f;
        public float FollowY = 0.02f;
        float cachedFollowX;
        float cachedFollowY;

        public RegisterToProCamera()
        { }

        public override void GetReferences()
        {
            base.GetReferences();
            var cam = GetProCamera();
            cam.AddCameraTarget(transform);
            // The old values are read before they are overwritten, so that the Destroyed handler
            // can restore them.
            cachedFollowX = cam.HorizontalFollowSmoothness;
            cachedFollowY = cam.VerticalFollowSmoothness;
            cam.HorizontalFollowSmoothness = FollowX;
            cam.VerticalFollowSmoothness = FollowY;
        }

        ProCamera2D GetProCamera()
        {
            // The camera is found through the global in-game camera object on each call rather
            // than cached.
            var camera = Globals.Instance.InGameCamera;
            return camera.GetComponent<ProCamera2D>();
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);

            switch (eventId)
            {
                case YagaEvents.Destroyed:
                    var cam = GetProCamera();
                    cam.RemoveCameraTarget(transform);
                    cam.HorizontalFollowSmoothness = cachedFollowX;
                    cam.VerticalFollowSmoothness = cachedFollowY;
                    break;
            }
        }
    }
}
