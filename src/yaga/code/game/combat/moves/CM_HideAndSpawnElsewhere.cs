/*
 * Hides the source entity, then brings it back at another puddle. On the "hide" Start event the
 * source is taken out of the ProCamera2D targets; on Complete a hidden time between MinTimeHidden
 * and MaxTimeHidden is drawn and the timer is reset. Each OnUpdate accumulates game time. Once
 * that exceeds the drawn time while hidden, the camera target is restored, VodyanoyMama moves to a
 * new puddle, and "unhide" plays.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.vfx;
using yaga.code.game.utils;
using AnimationEvents = yaga.code.game.Strings.AnimationEvents;
using Events = yaga.code.game.Strings.Events;

namespace yaga.code.game.combat.moves
{
    internal class CM_HideAndSpawnElsewhere : CombatMoveScript
    {
        public float MinTimeHidden = 1f;
        public float MaxTimeHidden = 3f;

        private float timeHidden;
        private float elapsedTime;
        private bool hidden;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam,
            int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            if (animationName == "hide" && eventName == "Complete")
            {
                elapsedTime = 0f;
                timeHidden = Random.Range(MinTimeHidden, MaxTimeHidden);
                hidden = true;
            }

            if (animationName == "hide" && eventName == "Start")
            {
                var proCam = GetProCamera();
                proCam.RemoveCameraTarget(sourceEntity.transform);
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            // Time accumulates even before hiding, but the reset on Complete means only time after
            // the hide counts toward timeHidden.
            elapsedTime += YagaTime.GetElapsedGameTime(sourceEntity);

            // The hidden flag gates this, so Unhide runs once per hide; before the first Complete
            // both timers are zero and hidden is false.
            if (elapsedTime > timeHidden && hidden)
            {
                Unhide();
            }
        }

        private void Unhide()
        {
            var proCam = GetProCamera();
            proCam.AddCameraTarget(sourceEntity.transform);

            hidden = false;
            
            var animation = "unhide";

            // The source must carry VodyanoyMama; the component is used without a null check.
            var vodyanoyMama = sourceEntity.GetComponent<VodyanoyMama>();

            vodyanoyMama.MoveToNewPuddle();

            ChangeEntityAnimation(animation, false);
        }

        private ProCamera2D GetProCamera()
        {
            // The camera is looked up through Globals on every call rather than cached.
            var cam = Globals.Instance.InGameCamera;
            return cam.GetComponent<ProCamera2D>(); 
        }
    }
}
