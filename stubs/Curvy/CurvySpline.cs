// Stand-in for Curvy's CurvySpline: a polyline through its CurvySplineSegment children, evaluated by TF (0..1 along its length).
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public class CurvySpline : MonoBehaviour
    {
        /// <summary>Closed: the last control point joins the first.</summary>
        public bool Closed;
        readonly List<CurvySplineSegment> controlPoints = new List<CurvySplineSegment>();
        readonly List<Vector3> points = new List<Vector3>();

        /// <summary>The control points: the direct children that have a CurvySplineSegment, in child order.</summary>
        public List<CurvySplineSegment> ControlPoints
        {
            get
            {
                controlPoints.Clear();
                for (int i = 0; i < transform.childCount; i++)
                {
                    var cp = transform.GetChild(i).GetComponent<CurvySplineSegment>();
                    if (cp != null) controlPoints.Add(cp);
                }
                return controlPoints;
            }
        }

        public int ControlPointCount { get { return ControlPoints.Count; } }
        /// <summary>Number of segments.</summary>
        public int Count { get { int n = ControlPointCount; return n < 2 ? 0 : Closed ? n : n - 1; } }
        public float Length { get { Points(); return TotalLength(); } }
        /// <summary>Positions are read live from the control points, so there is nothing to rebuild.</summary>
        public void Refresh() { }

        // World positions of the polyline's vertices (the first again at the end when closed).
        List<Vector3> Points()
        {
            points.Clear();
            foreach (var cp in ControlPoints) points.Add(cp.transform.position);
            if (Closed && points.Count > 1) points.Add(points[0]);
            return points;
        }

        float TotalLength()
        {
            float len = 0;
            for (int i = 1; i < points.Count; i++) len += Vector3.Distance(points[i - 1], points[i]);
            return len;
        }

        float WrapTF(float tf) { return Closed ? Mathf.Repeat(tf, 1f) : Mathf.Clamp01(tf); }

        // Finds the segment at the distance along the polyline: its index and the fraction within it.
        void Locate(float tf, out int segment, out float f)
        {
            float total = TotalLength(), d = WrapTF(tf) * total;
            segment = 0; f = 0;
            for (int i = 1; i < points.Count; i++)
            {
                float len = Vector3.Distance(points[i - 1], points[i]);
                segment = i - 1;
                if (d < len || i == points.Count - 1) { f = len > 0 ? Mathf.Clamp01(d / len) : 0; return; }
                d -= len;
            }
        }

        /// <summary>World position at tf.</summary>
        public Vector3 Interpolate(float tf)
        {
            Points();
            if (points.Count == 0) return transform.position;
            if (points.Count == 1) return points[0];
            int s; float f;
            Locate(tf, out s, out f);
            return Vector3.Lerp(points[s], points[s + 1], f);
        }

        public Vector3 InterpolateFast(float tf) { return Interpolate(tf); }

        /// <summary>Normalized direction of the spline at tf.</summary>
        public Vector3 GetTangent(float tf)
        {
            Points();
            if (points.Count < 2) return transform.forward;
            int s; float f;
            Locate(tf, out s, out f);
            Vector3 d = points[s + 1] - points[s];
            return d.sqrMagnitude > 0 ? d.normalized : transform.forward;
        }

        public Vector3 GetTangentFast(float tf) { return GetTangent(tf); }

        public Quaternion GetOrientationFast(float tf) { return Quaternion.LookRotation(GetTangent(tf), Vector3.up); }

        public float TFToDistance(float tf) { return WrapTF(tf) * Length; }

        public float DistanceToTF(float distance)
        {
            float len = Length;
            return len > 0 ? WrapTF(distance / len) : 0;
        }

        /// <summary>TF of the point of the spline nearest to a world position.</summary>
        public float GetNearestPointTF(Vector3 worldPos)
        {
            Points();
            float total = TotalLength();
            if (points.Count < 2 || total <= 0) return 0;
            float best = float.MaxValue, bestDistance = 0, along = 0;
            for (int i = 1; i < points.Count; i++)
            {
                Vector3 a = points[i - 1], ab = points[i] - a;
                float len = ab.magnitude;
                float t = len > 0 ? Mathf.Clamp01(Vector3.Dot(worldPos - a, ab) / (len * len)) : 0;
                float dist = (a + ab * t - worldPos).sqrMagnitude;
                if (dist < best) { best = dist; bestDistance = along + t * len; }
                along += len;
            }
            return WrapTF(bestDistance / total);
        }

        // TF of control point index plus localF of the way to the next one.
        internal float ControlPointTF(int index, float localF)
        {
            Points();
            float total = TotalLength();
            if (total <= 0 || index < 0) return 0;
            float d = 0;
            for (int i = 1; i <= index && i < points.Count; i++) d += Vector3.Distance(points[i - 1], points[i]);
            if (index + 1 < points.Count) d += Mathf.Clamp01(localF) * Vector3.Distance(points[index], points[index + 1]);
            return Closed ? Mathf.Repeat(d / total, 1f) : Mathf.Clamp01(d / total);
        }
    }
}
