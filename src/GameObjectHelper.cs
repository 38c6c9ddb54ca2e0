/*
 * Extension helpers for GameObjects and components. They cover combined renderer bounds, frustum
 * culling tests, layer mask membership, prefab detection, LOD pruning, component lookup, local and
 * world conversions, and activation. Culling by collider goes through the Bounds test, and each
 * NotInMask or IsNotCulled form is the negation of its counterpart. Each method acts only on what
 * is passed in and keeps no state.
 */
using UnityEngine;

public static class GameObjectHelper
{
    public static Bounds ComputeBounds(this GameObject go)
    {
        var renderers = go.GetComponentsInChildren<Renderer>();
        // With no renderers the result is a zero-size box at the object's position, not at the
        // world origin.
        if (renderers.Length == 0) return new Bounds(go.transform.position, Vector3.zero);

        var center = Vector3.zero;

        for (int i = 0; i < renderers.Length; i++)
        {
            center += renderers[i].bounds.center;
        }

        center /= renderers.Length;

        // The box starts at the mean of the renderer centres, which lies inside their union, so
        // the start point never enlarges the result. A default Bounds would drag in the origin
        // instead.
        var bounds = new Bounds(center, Vector3.zero);

        for (int i = 0; i < renderers.Length; i++)
        {
            bounds.Encapsulate(renderers[i].bounds);
        }

        return bounds;
    }

    public static bool IsNotCulled(this Bounds bounds, Camera camera)
    {
        return !IsCulled(bounds, camera);
    }

    public static bool IsCulled(this Bounds bounds, Camera camera)
    {
        // The frustum planes are recomputed on each call, so bounds are always tested against the
        // camera's current pose.
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
        return !GeometryUtility.TestPlanesAABB(planes, bounds);
    }

    public static bool IsNotCulled(this Collider collider, Camera camera)
    {
        return collider.bounds.IsNotCulled(camera);
    }

    public static bool IsCulled(this Collider collider, Camera camera)
    {
        return collider.bounds.IsCulled(camera);
    }

    public static bool NotInMask(this GameObject go, params string[] layerNames)
    {
        return !go.InMask(layerNames);
    }

    public static bool NotInMask(this GameObject go, LayerMask mask)
    {
        return !go.InMask(mask);
    }

    public static bool InMask(this GameObject go, params string[] layerNames)
    {
        // Bit go.layer of the mask decides: layer 8 tests 1 << 8 = 256. Names are turned into a
        // mask on every call.
        return (LayerMask.GetMask(layerNames) & (1 << go.layer)) != 0;
    }

    public static bool InMask(this GameObject go, LayerMask mask)
    {
        return ((int)mask & (1 << go.layer)) != 0;
    }

    public static RectTransform rectTransform(this Component t)
    {
        return t.GetComponent<RectTransform>();
    }

    public static bool IsPrefab(this GameObject go)
    {
        // An object whose scene has no name is counted as a prefab, which is what an object that
        // is not in a loaded scene gives.
        return string.IsNullOrEmpty(go.scene.name);
    }

    public static bool IsPrefab(this Component c)
    {
        return string.IsNullOrEmpty(c.gameObject.scene.name);
    }

    public static void RemoveCloneInName(this Component c)
    {
        // Every "(Clone)" is removed and the ends are trimmed, so "Car (Clone)" becomes "Car".
        c.name = c.name.Replace("(Clone)", string.Empty).Trim();
    }

    public static void SetLODs(LODGroup lodGroup, int[] indexLODs, float[] screenRelativeTransitionHeights)
    {
        var lods = lodGroup.GetLODs();

        var keptLods = new System.Collections.Generic.List<LOD>();

        for (int i = 0; i < lods.Length; i++)
        {
            // indexLODs lists the LOD levels to keep, and the height for each comes from the same
            // position in screenRelativeTransitionHeights. With 4 LODs, indexLODs {0, 2} and
            // heights {0.5, 0.1}, LOD0 gets 0.5 and LOD2 gets 0.1. LOD1 and LOD3 are dropped, and
            // the group ends with two levels in their original order.
            var index = System.Array.IndexOf(indexLODs, i);

            if (index > -1)
            {
                lods[i].screenRelativeTransitionHeight = screenRelativeTransitionHeights[index];
                keptLods.Add(lods[i]);
            }

            for (int j = 0; j < lods[i].renderers.Length; j++)
            {
                // Renderers of dropped levels are disabled and those of kept levels re-enabled,
                // since the group no longer manages the dropped ones.
                lods[i].renderers[j].enabled = index > -1;
            }
        }

        lodGroup.SetLODs(keptLods.ToArray());
    }

    public static T AddOrGetComponent<T>(this GameObject go) where T : Component
    {
        var component = go.GetComponent<T>();

        if (component == null)
            component = go.AddComponent<T>();

        return component;
    }

    public static Vector3 ToWorldPosition(this Component c, Vector3 v)
    {
        return c.transform.TransformPoint(v);
    }

    public static Vector3 ToLocalPosition(this Component c, Vector3 v)
    {
        return c.transform.InverseTransformPoint(v);
    }

    public static Vector3 ToWorldDirection(this Component c, Vector3 v)
    {
        return c.transform.TransformDirection(v);
    }

    public static Vector3 ToLocalDirection(this Component c, Vector3 v)
    {
        return c.transform.InverseTransformDirection(v);
    }

    public static void Activate(this Component c, bool value = true)
    {
        // SetActive is called only when the state actually changes.
        if (c.gameObject.activeSelf != value)
            c.gameObject.SetActive(value);
    }

    public static void Activate(this GameObject go, bool value)
    {
        if (go.activeSelf != value)
            go.SetActive(value);
    }

    public static Vector3 YZero(this Vector3 v)
    {
        // The vector is a struct copy, so the caller's value keeps its y.
        v.y = 0f;
        return v;
    }
}
