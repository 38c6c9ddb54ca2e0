// Stand-in for Curvy's CurvySpline: a polyline through its CurvySplineSegment children, evaluated by TF (0..1 along its length).
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public class CurvySpline : MonoBehaviour
    {
        public bool Closed;
        readonly List<CurvySplineSegment> cps = new List<CurvySplineSegment>();
        readonly List<Vector3> pts = new List<Vector3>();

        // The direct children with a CurvySplineSegment, in child order.
        public List<CurvySplineSegment> ControlPoints
        {
            get
            {
                cps.Clear();
                for (int i = 0; i < transform.childCount; i++)
                {
                    var cp = transform.GetChild(i).GetComponent<CurvySplineSegment>();
                    if (cp != null) cps.Add(cp);
                }
                return cps;
            }
        }

        public int ControlPointCount { get { return ControlPoints.Count; } }
        public float Length { get { return Points(); } }

        // Refreshes the vertices (the first again at the end when closed); returns the total length.
        float Points()
        {
            pts.Clear();
            foreach (var cp in ControlPoints) pts.Add(cp.transform.position);
            if (Closed && pts.Count > 1) pts.Add(pts[0]);
            float len = 0;
            for (int i = 1; i < pts.Count; i++) len += Vector3.Distance(pts[i - 1], pts[i]);
            return len;
        }

        float Wrap(float tf) { return Closed ? Mathf.Repeat(tf, 1f) : Mathf.Clamp01(tf); }

        // The segment at tf and the fraction within it; false with fewer than 2 vertices.
        bool Locate(float tf, out int s, out float f)
        {
            float d = Wrap(tf) * Points();
            s = 0; f = 0;
            for (int i = 1; i < pts.Count; i++)
            {
                float len = Vector3.Distance(pts[i - 1], pts[i]);
                s = i - 1;
                if (d < len || i == pts.Count - 1) { f = len > 0 ? Mathf.Clamp01(d / len) : 0; return true; }
                d -= len;
            }
            return false;
        }

        public Vector3 Interpolate(float tf)
        {
            int s; float f;
            if (Locate(tf, out s, out f)) return Vector3.Lerp(pts[s], pts[s + 1], f);
            return pts.Count == 1 ? pts[0] : transform.position;
        }

        // Normalized direction at tf.
        public Vector3 GetTangent(float tf)
        {
            int s; float f;
            if (!Locate(tf, out s, out f)) return transform.forward;
            Vector3 d = pts[s + 1] - pts[s];
            return d.sqrMagnitude > 0 ? d.normalized : transform.forward;
        }

        public Vector3 GetTangentFast(float tf) { return GetTangent(tf); }

        // TF of the spline's point nearest to worldPos.
        public float GetNearestPointTF(Vector3 worldPos)
        {
            float total = Points(), best = float.MaxValue, bestD = 0, along = 0;
            if (total <= 0) return 0;
            for (int i = 1; i < pts.Count; i++)
            {
                Vector3 a = pts[i - 1], ab = pts[i] - a;
                float len = ab.magnitude, t = len > 0 ? Mathf.Clamp01(Vector3.Dot(worldPos - a, ab) / (len * len)) : 0;
                float dist = (a + ab * t - worldPos).sqrMagnitude;
                if (dist < best) { best = dist; bestD = along + t * len; }
                along += len;
            }
            return Wrap(bestD / total);
        }

        // TF of control point index plus localF of the way to the next one.
        internal float ControlPointTF(int index, float localF)
        {
            float total = Points(), d = 0;
            if (total <= 0 || index < 0) return 0;
            for (int i = 1; i <= index && i < pts.Count; i++) d += Vector3.Distance(pts[i - 1], pts[i]);
            if (index + 1 < pts.Count) d += Mathf.Clamp01(localF) * Vector3.Distance(pts[index], pts[index + 1]);
            return Wrap(d / total);
        }
    }
}
