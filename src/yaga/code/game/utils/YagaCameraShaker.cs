/*
 * Shakes an orthographic camera by moving, rotating and resizing a wrapper object that Awake
 * inserts above it. Each frame, Update drains two persistent shake events, and every request goes
 * through PlayShake, which either starts a new shake or retargets the running one. While a shake
 * runs, Update counts down the duration, blends the smooth-in and smooth-out weights, advances the
 * ShakeParams sine generators and adds their scaled values to the wrapper. EndShake restores
 * rotation and size, and while idle the wrapper is eased back toward the world origin.
 */
using UnityEngine;
using yaga.code.engine;

namespace yaga.code.game.utils
{
    internal class YagaCameraShaker : MonoBehaviour
    {
        /// <summary>
        /// ShakeParams is a struct, so this field holds its own copy. The sine offsets that Init
        /// and Update advance live in this copy, not in the caller's value or the tweakables'
        /// value.
        /// </summary>
        ShakeParams currentParams;

        bool smoothingIn;
        bool smoothingOut;

        float currentSmoothInTime;
        float currentSmoothOutTime;

        float remainingTime;
        /// <summary>
        /// Fraction of the wrapper's remaining offset removed per second while idle; see
        /// TryRecenterCamera.
        /// </summary>
        public float CameraRecenterSpeed = 1;

        Camera targetCamera;
        const string UniqueName = "YagaCameraShaker";
        const uint ShakeCameraEvent = 813;
        const uint ShakeCameraPresetEvent = 706;

        Transform parent;

        float initialOrtographicsSize;

        bool isRunning;

        private void Awake()
        {
            targetCamera = GetComponent<Camera>();

            // A Camera must be on the same GameObject. The wrapper sits at local zero under the
            // camera's old parent, and the camera is reparented with its world position kept, so
            // all shake motion goes on the wrapper and the camera's own local transform is left
            // alone.
            parent = new GameObject(gameObject.name + "_shaker").transform;
            parent.parent = targetCamera.transform.parent;
            parent.localPosition = Vector3.zero;

            targetCamera.transform.SetParent(parent, true);

            isRunning = false;
        }

        // note when this gets called: if the camera is already shaking, it will only
        // pick up the new parameters - but if it's already finishing a shake, it will
        // restart from the beginning with a smooth 'in' phase
        public void PlayShake(ShakeParams shakeParams)
        {
            // The parameters are stored before the zero-duration check, so a zero-duration request
            // still replaces the parameters of a running shake but starts nothing.
            currentParams = shakeParams;

            if (currentParams.Duration == 0)
                return;

            isRunning = true;

            if (remainingTime > 0) // already running?
            {
                // The rotation and size added so far are undone before the new parameters take
                // over, and the duration restarts in full.
                RestoreCameraRotationAndSize();

                remainingTime = currentParams.Duration;

                if (smoothingOut) // restart from a smooth 'in'
                {
                    smoothingOut = false;
                    currentSmoothOutTime = 0;

                    if (currentParams.SmoothInDuration > 0)
                    {
                        smoothingIn = true;
                        currentSmoothInTime = currentParams.SmoothInDuration;
                    }
                    else
                    {
                        smoothingIn = false;
                        currentSmoothInTime = 0; // no smooth in
                    }
                }
            }
            else // new shake
            {
                initialOrtographicsSize = targetCamera.orthographicSize;

                currentParams.Init();

                remainingTime = currentParams.Duration;

                if (currentParams.SmoothInDuration > 0)
                {
                    smoothingIn = true;
                    currentSmoothInTime = 0;
                }
            }
        }

        void Update()
        {
            if (Globals.Instance)
            {
                Globals.Instance.Events.ProcessPersistentEvents(ShakeCameraEvent, UniqueName, OnShakeCamera);
                Globals.Instance.Events.ProcessPersistentEvents(ShakeCameraPresetEvent, UniqueName, OnShakeCameraPreset);
            }

            if (!isRunning)
            {
                TryRecenterCamera();
                return;
            }

            float elapsed = YagaTime.GetElapsedTime();

            if (remainingTime >= 0)
            {
                remainingTime -= elapsed;
                remainingTime = Mathf.Max(0, remainingTime);
                if (remainingTime == 0)
                {
                    EndShake();
                    return;
                }
            }

            if (smoothingIn)
                currentSmoothInTime += elapsed;

            if (smoothingOut)
                currentSmoothOutTime += elapsed;

            // Smooth-out time is derived from the remaining time rather than accumulated. With
            // Duration 2, SmoothOut 0.5 and 0.3 left, it is 0.2, so weightOut is 1 - 0.2/0.5 =
            // 0.6. With SmoothOutDuration 0 this never triggers, because remainingTime is clamped
            // at 0.
            if (remainingTime < currentParams.SmoothOutDuration) // time to smooth out
            {
                smoothingOut = true;
                currentSmoothOutTime = currentParams.SmoothOutDuration - remainingTime;
            }

            if (smoothingIn && currentSmoothInTime >= currentParams.SmoothInDuration)
            {
                smoothingIn = false;
            }

            if (smoothingOut && currentSmoothOutTime >= currentParams.SmoothOutDuration)
            {
                currentSmoothOutTime = currentParams.SmoothOutDuration;
                EndShake();
                return; // final smooth out reached; stop here
            }

            // calc scale
            float weightIn = smoothingIn ? (currentSmoothInTime / currentParams.SmoothInDuration) : 1.0f;
            float weightOut = smoothingOut ? (1.0f - (currentSmoothOutTime / currentParams.SmoothOutDuration)) : 1.0f;
            float weight = Mathf.Min(weightIn, weightOut);

            float totalScale = currentParams.ShakeScale * weight;

            // Returning here also keeps the sine offsets from advancing while the weight is zero.
            if (totalScale <= 0.0f) // no shake, nothing to do
                return;

            currentParams.Update(elapsed);

            // apply shake translation on camera
            Vector2 translation = new Vector2(currentParams.PosX.CurrentValue, currentParams.PosY.CurrentValue) * totalScale;
            float rotation = currentParams.RotZ.CurrentValue * totalScale;
            float screenSize = currentParams.ScreenSize.CurrentValue * totalScale;

            // Values are added to the wrapper each frame rather than set, so they act as per-frame
            // offsets. EndShake does not undo the position; TryRecenterCamera eases it back
            // instead.
            parent.position += (Vector3)translation;
            parent.Rotate(Vector3.forward, rotation);
            targetCamera.orthographicSize += screenSize;
        }

        private void EndShake()
        {
            isRunning = false;
            smoothingIn = false;
            smoothingOut = false;
            currentSmoothInTime = 0;
            currentSmoothOutTime = 0;

            RestoreCameraRotationAndSize();
        }

        private void RestoreCameraRotationAndSize()
        {
            // Zeroes the quaternion's z component and puts back the orthographic size saved when
            // the shake started; position is left to TryRecenterCamera.
            Quaternion rot = parent.transform.rotation;
            rot.z = 0;
            parent.transform.rotation = rot;
            targetCamera.orthographicSize = initialOrtographicsSize;
        }

        private void TryRecenterCamera()
        {
            // Unity's Vector3 equality is approximate, so recentering stops once the offset is
            // tiny.
            if (parent.transform.position == Vector3.zero)
                return;

            // Each frame, the wrapper moves elapsed * CameraRecenterSpeed of the way to the world
            // origin: an offset of (1,0,0), 0.1 s and speed 1 leave (0.9,0,0).
            Vector3 distance = -parent.transform.position;
            distance *= YagaTime.GetElapsedTime() * CameraRecenterSpeed;

            parent.transform.position += distance;
        }

        private void OnShakeCamera(YagaEventArgs eventArgs)
        {
            ShakeCameraEventArgs shakeCameraEventArgs = eventArgs as ShakeCameraEventArgs;
            PlayShake(shakeCameraEventArgs.ShakeParams);
        }

        /// <summary>
        /// A preset request (hits, moves, bad luck) plays the parameters that the game-feel
        /// tweakables give its shake type.
        /// </summary>
        private void OnShakeCameraPreset(YagaEventArgs eventArgs)
        {
            ShakeType shakeType = ((CameraShakeEventArgs)eventArgs).Type;
            // Takes the first tweakables entry whose ShakeType matches. This event ID is the one
            // YagaEventsHelper.ShakeCamera posts with CameraShakeEventArgs.
            PlayShake(Globals.Instance.GameFeelTweakables.CameraShakeParams.Find(p => p.ShakeType == shakeType).ShakeParams);
        }
    }

    [System.Serializable]
    public struct ShakeParams
    {
        public float Duration;
        public float SmoothInDuration;
        public float SmoothOutDuration;

        public SineShaker PosX;
        public SineShaker PosY;
        public SineShaker RotZ;
        public SineShaker ScreenSize;

        float posXSineOffset;
        float posYSineOffset;
        float rotZSineOffset;
        float screenSizeSineOffset;

        public float ShakeScale;

        public void Init()
        {
            posXSineOffset = PosX.GetInitialOffset();
            posYSineOffset = PosY.GetInitialOffset();
            rotZSineOffset = RotZ.GetInitialOffset();
            screenSizeSineOffset = ScreenSize.GetInitialOffset();
        }

        public void Update(float elapsed)
        {
            PosX.Update(elapsed, ref posXSineOffset);
            PosY.Update(elapsed, ref posYSineOffset);
            RotZ.Update(elapsed, ref rotZSineOffset);
            ScreenSize.Update(elapsed, ref screenSizeSineOffset);
        }
    }

    [System.Serializable]
    public class CameraShakeParams
    {
        public ShakeType ShakeType;
        public ShakeParams ShakeParams;
    }
}
