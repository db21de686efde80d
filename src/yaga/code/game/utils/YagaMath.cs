using UnityEngine;

namespace yaga.code.game.utils
{
    public static class Vector2Extension
    {
        // taken from http://answers.unity3d.com/questions/661383/whats-the-most-efficient-way-to-rotate-a-vector2-o.html
        public static Vector2 Rotate(this Vector2 v, float degrees)
        {
            float sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
            float cos = Mathf.Cos(degrees * Mathf.Deg2Rad);

            float tx = v.x;
            float ty = v.y;
            v.x = (cos * tx) - (sin * ty);
            v.y = (sin * tx) + (cos * ty);
            return v;
        }
    }

    public class YagaMath
    {
        /// <summary>
        /// Gets the angle in degrees between Vectors A and B
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static float GetAngleInDegrees(Vector2 a, Vector2 b)
        {
            // Direction from a to b, not the angle between two direction vectors. Result is in
            // (-180,180]; a=(0,0), b=(0,1) gives 90.
            Vector2 vectorBetweenBandA = b - a;
            float angle = Mathf.Atan2(vectorBetweenBandA.y, vectorBetweenBandA.x) * Mathf.Rad2Deg;

            return angle;
        }

        ///<summary> https://gamedev.stackexchange.com/questions/143325/given-a-start-point-angle-and-a-radius-i-want-to-know-the-endpoint-where-the-ang </summary>
        public static Vector2 GetArcPoint(Vector2 origin, float angle, float radius)
        {
            Vector2 arcPoint = origin;
            arcPoint.x = arcPoint.x + (radius * Mathf.Cos(angle));
            arcPoint.y = arcPoint.y + (radius * Mathf.Sin(angle));

            return arcPoint;
        }

        /// <summary>
        /// Get b minus a length using ydistance divided by 0.7f
        /// This is a hack to make close objects prioritized over ones the look far away
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static float IsometricDistanceHack(Vector2 a, Vector2 b)
        {
            Vector2 directionVec = b - a;
            // Dividing y by 0.7 stretches vertical gaps about 1.43 times, so (0,0.7) measures 1
            // while (0.7,0) measures 0.7.
            directionVec.y /= 0.7f;

            return directionVec.magnitude;
        }

        /// <summary>
        /// Get target point to segment vector.
        /// </summary>
        /// <param name="Point"></param>
        /// <param name="SegmentStart"></param>
        /// <param name="SegmentEnd"></param>
        /// <param name="segmentClamp"></param>
        /// <returns></returns>
        public static Vector2 PointToLineSegment(Vector2 Point, Vector2 SegmentStart, Vector2 SegmentEnd, bool segmentClamp = true)
        {

            //Square of the length of seg AB.
            Vector2 AP = Point - SegmentStart;
            Vector2 AB = SegmentEnd - SegmentStart;

            float ab2 = AB.x * AB.x + AB.y * AB.y;         // (B.x - A.x)^2 + (B.y - A.y)^2
            float ap_ab = AP.x * AB.x + AP.y * AB.y;       // (P.x - A.x) * (B.x - A.x) + (P.y - A.y) * (B.y - A.y)

            //relative distance to project.
            float t = ap_ab / ab2;

            //checking bounds.
            if (segmentClamp)
            {
                // Without clamping, t is used as is, so the projection lands on the infinite line
                // through the segment.
                if (t < 0.0f) { t = 0.0f; } else if (t > 1.0f) { t = 1.0f; }
            }

            Vector2 PointOnSegment = SegmentStart + AB * t;

            return PointOnSegment - Point;
        }

        /// <summary>
        /// Returns the isometric distance from Point to the segment
        /// </summary>
        /// <param name="Point"></param>
        /// <param name="SegmentStart"></param>
        /// <param name="SegmentEnd"></param>
        /// <param name="segmentClamp"></param>
        /// <returns></returns>
        public static float IsometricPointToLineSegmentHack(Vector2 Point, Vector2 SegmentStart, Vector2 SegmentEnd, bool segmentClamp = true)
        {
            Vector2 newPoint = PointToLineSegment(Point, SegmentStart, SegmentEnd, segmentClamp);
            // Scales the offset's y by 1/0.7, the same correction as IsometricDistanceHack.
            newPoint.y /= 0.7f;
            return newPoint.magnitude;
        }

        /// <summary>
        /// Returns Distance to segment
        /// </summary>
        /// <param name="Point"></param>
        /// <param name="SegmentStart"></param>
        /// <param name="SegmentEnd"></param>
        /// <param name="segmentClamp"></param>
        /// <returns></returns>
        public static float DistancePointToLineSegment(Vector2 Point, Vector2 SegmentStart, Vector2 SegmentEnd, bool segmentClamp = true)
        {
            return PointToLineSegment(Point, SegmentStart, SegmentEnd, segmentClamp).magnitude;
        }        

        /// <summary>
        /// Gets the mid point between two vectors
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Vector2 MidPoint(Vector2 a, Vector2 b)
        {
            return new Vector2((a.x + b.x) / 2.0f, (a.y + b.y) / 2.0f);
        }

        /// <summary>
        /// Checks to see if vector to be tested is contained in the line between AB
        /// </summary>
        /// <param name="StartPoint"></param>
        /// <param name="PointToBeChecked"></param>
        /// <param name="EndPoint"></param>
        /// <returns></returns>
        public static bool Collinear(Vector2 StartPoint, Vector2 PointToBeChecked, Vector2 EndPoint)
        {
            // Exact float equality, so rounding in the square roots can make points that are
            // really on the segment fail the test.
            return Vector2.Distance(StartPoint, PointToBeChecked) + Vector2.Distance(PointToBeChecked, EndPoint) == Vector2.Distance(StartPoint, EndPoint);
        }

        /// <summary>
        /// http://stackoverflow.com/questions/563198/how-do-you-detect-where-two-line-segments-intersect
        /// </summary>
        /// <param name="Point0"></param>
        /// <param name="Point1"></param>
        /// <param name="Point2"></param>
        /// <param name="Point3"></param>
        /// <returns></returns>
        public static bool linesIntersect(Vector2 Point0, Vector2 Point1, Vector2 Point2, Vector2 Point3)
        {
            float a, b;
            float s1_x = Point1.x - Point0.x;
            float s1_y = Point1.y - Point0.y;
            float s2_x = Point3.x - Point2.x;
            float s2_y = Point3.y - Point2.y;

            float s, t;
            float denominator = s1_x * s2_y - s2_x * s1_y;

            // A zero denominator means the segments are parallel; they are then reported as
            // intersecting only if an endpoint passes the Collinear check.
            if (denominator == 0)
            {
                // Collinear
                if (Collinear(Point0, Point2, Point1) || Collinear(Point0, Point3, Point1) || Collinear(Point2, Point0, Point3) ||
                    Collinear(Point2, Point1, Point3))
                    return true;
                return false;
            }

            bool denominatorPositive = denominator > 0;

            a = Point0.x - Point2.x;
            b = Point0.y - Point2.y;
            s = s1_x * b - s1_y * a;
            // s and t are the segment parameters scaled by the denominator. Comparing signs with
            // the denominator stands in for dividing and testing 0 <= s,t <= 1.
            if ((s < 0) == denominatorPositive)
            {
                return false; // No collision
            }

            t = s2_x * b - s2_y * a;
            if ((t < 0) == denominatorPositive)
            {
                return false; // No collision
            }

            // s or t above the denominator means a parameter beyond 1, so the hit is past a
            // segment's end.
            if (((s > denominator) == denominatorPositive) || ((t > denominator) == denominatorPositive))
            {
                return false; // No collision
            }
            // Collision detected

            return true;
        }

        /// <summary>
        /// Intersects the infinite lines through the point pairs, without bounds checks; parallel
        /// lines make d zero and the result infinite or NaN.
        /// </summary>
        public static Vector2 PointOfIntersection(Vector2 Point1, Vector2 Point2, Vector2 Point3, Vector2 Point4)
        {
            Vector2 retPoint = Vector2.zero;

            float d = (Point1.x - Point2.x) * (Point3.y - Point4.y) - (Point1.y - Point2.y) * (Point3.x - Point4.x);

            retPoint.x = ((Point1.x * Point2.y - Point1.y * Point2.x) *
                          (Point3.x - Point4.x) - (Point1.x - Point2.x) *
                          (Point3.x * Point4.y - Point3.y * Point4.x)) / d;

            retPoint.y = ((Point1.x * Point2.y - Point1.y * Point2.x) *
                          (Point3.y - Point4.y) - (Point1.y - Point2.y) *
                          (Point3.x * Point4.y - Point3.y * Point4.x)) / d;

            return retPoint;
        }

        public static float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n)
        {
            // angle in [0,180]
            var angle = Vector3.Angle(a, b);           
            // Sign is +1 when a to b turns counter-clockwise about n. Mathf.Sign gives +1 for
            // zero, so a zero cross product counts as positive.
            var sign = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a, b)));

            var signed_angle = angle * sign;

			// Bug in angle sign in certain conditions, so converting it from -180 -> 0 to 180 -> 360 angles.
			var unsigned_angle = (signed_angle + 360f) % 360f;

			return unsigned_angle;
		}

        public static int RandomSign()
        {
            // multiply by two, which gives you 0 or 2, then subtract 1, which gives you -1 or 1
            return (UnityEngine.Random.Range(0, 2) * 2) - 1;
        }

        public static int RandomSign(System.Random randomGenerator)
        {
            // multiply by two, which gives you 0 or 2, then subtract 1, which gives you -1 or 1
            return (randomGenerator.Next(0, 2) * 2) - 1;
        }

        public static float RandomRange( double a, double b, System.Random randomGenerator)
        {
            // NextDouble is in [0,1), so b itself is never returned; swapped bounds work and give
            // (b,a].
            return (float)(a + (randomGenerator.NextDouble() * (b - a)));
        }

		// LerpSin, LerpCos and LerpExp were taken from LeanTween
        public static float LerpSin (float t) 
		{
			return Mathf.Sin (t * Mathf.PI * 0.5f);
		}
		
		public static float LerpCos (float t) 
		{
			return 1f - Mathf.Cos (t * Mathf.PI * 0.5f);
		}

		public static float LerpExp(float t)
		{
			return  Mathf.Pow(t, 5f);
		}

		public static float LerpSmoothstep(float t)
		{
			// Expects t in 0..1; 0.5 maps to 0.5, and the slope is zero at both ends.
			return t * t * (3 - 2 * t);
		}


        public static void RotateAndPlaceOnCircle(GameObject item, float angle , float angleCorrection, float distance)
        {
            // Rotation uses the raw angle; only the position gets the correction. angle is in
            // degrees.
            item.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
            angle += angleCorrection;
            angle *= Mathf.Deg2Rad;

            Vector2 pos = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
            item.transform.localPosition = pos.normalized * distance;
        }

        /// <summary>
        /// Calculate the radius of a circle projected in isometric space from a given direction
        /// </summary>
        /// <param name="radius"></param>
        /// <param name="dir"></param>
        /// <returns></returns>
        public static float GetIsometricRadius(float radius, Vector2 dir)
        {
            float outRadius = radius;
            float dirYAbs = Mathf.Abs(dir.y);
            float isometricValue = 0.7f;

            // Removes up to 30% of the radius as dir points vertically. With radius 2 and dir
            // (0,1) the result is 1.4; dir is expected to be normalized.
            outRadius -= radius * dirYAbs * (1 - isometricValue);

            return outRadius;
        }

        public static Vector2 RandomOnUnitCircle2(float radius)
        {
            Vector2 v2 = UnityEngine.Random.insideUnitCircle;
            // insideUnitCircle can return (0,0), which Normalize leaves as zero, so the point can
            // land on the centre instead of the circle.
            v2.Normalize();

            v2 *= radius;

            return v2;
        }
    }
}
