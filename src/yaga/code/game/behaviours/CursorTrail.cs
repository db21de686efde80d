/*
 * Draws a trail of small circles that previews where an attack will go. GetReferences spawns
 * NrTrailCircles circle sprites as inactive children. Once a player controller is set and the
 * trail is enabled, each update lays the circles out. With a keyboard they run from the player
 * toward the cursor, and only the circles closer than the cursor are shown. With any other
 * controller a fixed number of circles is laid along the player's facing. SetType switches between
 * a straight line and a circular spread, and the opacity of each circle comes from alphaCurve.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.components;
using yaga.code.game.scriptableobjects.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    class CursorTrail : YagaBehaviour
    {
        public AnimationCurve alphaCurve;
        public float AlphaMin;
        public float AlphaMax = 1;
        [Range(0, 1)]
        public float AlphaStart = 0.25f, AlphaEnd = 0.75f;
        public int NrTrailCircles = 10;
        public float DistanceBetweenCircles = 0.5f;
        public GameObject CursorTrailCircle;
        public float OffsetFromIvan = 1.0f;

        private PlayerController playerController;
        private MovementData playerMovementData;
        private CursorBehaviour cursor;
        private List<SpriteRenderer> trailCircles;
        private bool trailEnabled;

        [Header("Static trail when a joystick is used")]
        public int NrOfStaticTrailCircles = 10;

        private CursorTrailType type;
        [Header("Preview for circular ranged attack")]
        public float CircleRadius = 4;


        public override void GetReferences()
        {
            base.GetReferences();
            type = CursorTrailType.Straight;
            trailCircles = new List<SpriteRenderer>();
            // The trail has a fixed size. Later loops index trailCircles up to NrTrailCircles, so
            // the count is read only here.
            for (int i = 0; i < NrTrailCircles; i++)
            {
                var go = CursorTrailCircle.Spawn();
                go.SetActive(false);
                go.transform.SetParent(transform);
                go.transform.localPosition = Vector2.zero;
                var spriteReenderer = go.GetComponent<SpriteRenderer>();
                trailCircles.Add(spriteReenderer);
            }
        }

        public override void OnUpdate()
        {
            // Hiding the whole object also hides every circle while the UI is hidden.
            gameObject.SetActive(!YagaGame.MetaData.Settings.IsUIHidden);
            base.OnUpdate();
            if (playerController == null || !playerController.enabled)
            {
                return;
            }
            if (trailEnabled)
            {
                UpdateTrailPosition();
            }
        }

        public void SetPlayerController(PlayerController playerController)
        {
            this.playerController = playerController;
            // MovementData is cached here because the joystick layout reads its Facing on every
            // update.
            playerMovementData = playerController.GetComponent<MovementData>();
        }

        public void SetCursor(CursorBehaviour cursor)
        {
            this.cursor = cursor;
        }

        public void SetType(CursorTrailType type)
        {
            this.type = type;
        }

        public void EnableTrail(bool enabled)
        {
            // Every circle is switched off whether the trail is being enabled or disabled; the
            // next update turns the needed ones back on.
            foreach (var circle in trailCircles)
            {
                circle.gameObject.SetActive(false);
            }
            trailEnabled = enabled;
        }

        void UpdateTrailPosition()
        {
            var currentController = YagaInput.GetCurrentYagaController(playerController);
            switch (currentController)
            {
                case SupportedController.Keyboard:
                    UpdatePositionUntilCursor();
                    break;
                default:
                    UpdateFixedLengthPosition();
                    break;
            }
        }

        void UpdatePositionUntilCursor()
        {
            Vector2 playerPos = playerController.transform.position;
            Vector2 cursorPos = cursor.GetCursorPosition();
            float distanceToCursor = YagaMath.IsometricDistanceHack(playerPos, cursorPos);
            Vector2 trailDir;

            trailDir = (cursorPos - playerPos).normalized;
            int nrActiveTrailCircles = 0;

            for (int i = 0; i < NrTrailCircles; i++)
            {
                var trailCircle = trailCircles[i];
                // Zeroing the colour first leaves any circle that is not reached by the alpha pass
                // transparent.
                trailCircle.color = Color.white * 0;
                Vector2 trailPos = GetTrailCirclePos(playerPos, i, NrTrailCircles, trailDir);

                float distance = YagaMath.IsometricDistanceHack(playerPos, trailPos);
                trailCircle.transform.position = trailPos;
                // A circle is shown only if it is closer to the player than the cursor, measured
                // with the same isometric distance for both.
                bool visible = distance < distanceToCursor;
                trailCircle.gameObject.SetActive(visible);
                if (visible)
                {
                    nrActiveTrailCircles++;
                }
            }

            // The alpha pass uses the visible count as the total, so the curve stretches over
            // however many circles are shown.
            for (int id = 0; id < nrActiveTrailCircles; id++)
            {
                ChangeTrailCircleAlpha(id, nrActiveTrailCircles);
            }
        }

        Vector2 GetTrailCirclePos(Vector2 playerPos, int i, int totalNrCircles, Vector2 dir)
        {
            Vector2 trailPos = Vector2.zero;
            switch (type)
            {
                case CursorTrailType.Straight:
                    // Each circle sits at i steps of DistanceBetweenCircles from the player, plus
                    // an isometric offset. With a spacing of 0.5, circle 3 is 1.5 units plus that
                    // offset along dir.
                    trailPos = playerPos + i * DistanceBetweenCircles * dir + GetOffsetFromIvan(dir) * dir;
                    break;
                case CursorTrailType.Circle:
                    // The angular step is 360 degrees divided by the circle count, which is 36
                    // degrees for 10 circles.
                    float unitAngle = (360f / totalNrCircles) * Mathf.Deg2Rad;
                    float directionAngle = Mathf.Atan2(dir.y, dir.x);
                    float xDirSign = Mathf.Sign(dir.x);
                    float currentAngleSign = Mathf.Sign(directionAngle);
                    // The sign is +1 when the direction lies in the first or third quadrant, so
                    // the circles step counterclockwise there. In the second and fourth quadrants
                    // it is -1, so they step clockwise. Mathf.Sign returns 1 for 0.
                    float mirrorAngle = Mathf.Sign(xDirSign * currentAngleSign);
                    float currentAngle = (unitAngle * i) * mirrorAngle + directionAngle;
                    float radius;
                    // The first three circles sit at a quarter, half and three quarters of
                    // CircleRadius. All later circles sit on the full radius.
                    switch (i)
                    {
                        case 0:
                            radius = CircleRadius / 4f;
                            break;
                        case 1:
                            radius = CircleRadius / 2f;
                            break;
                        case 2:
                            radius = (3f * CircleRadius) / 4f;
                            break;
                        default:
                            radius = CircleRadius;
                            break;
                    }
                    trailPos.x = playerPos.x + radius * Mathf.Cos(currentAngle);
                    // The 0.7 factor squashes the circle into an ellipse. For dir (1,0),
                    // CircleRadius 4 and 10 circles, circle 2 lands at roughly (+0.93, +2.0) from
                    // the player: angle 72 degrees, radius 3.
                    trailPos.y = playerPos.y + radius * Mathf.Sin(currentAngle) * 0.7f;
                    break;
            }
            return trailPos;
        }

        void UpdateFixedLengthPosition()
        {
            Vector2 playerPos = playerController.transform.position;
            Vector2 trailDir = playerMovementData.Facing;
            for (int i = 0; i < NrTrailCircles; i++)
            {
                // The comparison is strict, so index NrOfStaticTrailCircles itself is still shown.
                // Any circle past that index is hidden.
                if (i > NrOfStaticTrailCircles)
                {
                    trailCircles[i].gameObject.SetActive(false);
                    continue;

                }
                trailCircles[i].gameObject.SetActive(true);
                // NrOfStaticTrailCircles is the total for both the layout and the alpha, so the
                // curve spans that count rather than NrTrailCircles.
                Vector2 trailPos = GetTrailCirclePos(playerPos, i, NrOfStaticTrailCircles, trailDir);
                trailCircles[i].transform.position = trailPos;
                ChangeTrailCircleAlpha(i, NrOfStaticTrailCircles);
            }
        }

        float GetOffsetFromIvan(Vector2 dir)
        {
            return YagaMath.GetIsometricRadius(OffsetFromIvan, dir);
        }

        void ChangeTrailCircleAlpha(int index, int totalNrCircles)
        {
            // For index 3 of 10, the curve is sampled at 0.3. Multiplying white scales all four
            // channels, so 0.5 gives (0.5, 0.5, 0.5, 0.5).
            float time = (float)index / (float)totalNrCircles;
            trailCircles[index].color = Color.white * alphaCurve.Evaluate(time);
        }
    }
}
