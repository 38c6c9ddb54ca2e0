// Stand-in for UnityEngine's Renderer, MeshRenderer, Light, LensFlare, LODGroup, LOD and RenderSettings
// (engine stand-in; no real engine here): nothing is drawn.
namespace UnityEngine;

public class Renderer : Component
{
    bool _enabled = true;
    public bool enabled { get => _enabled; set { if (_enabled != value) { _enabled = value; Lifecycle.Refresh(this); } } }
    internal override bool selfEnabled => _enabled;
    // Bounds at the transform's position, sized by a collider on the same object (else one metre).
    public Bounds bounds => new Bounds(transform.position, GetComponent<Collider>()?.bounds.size ?? Vector3.one);
}
public class MeshRenderer : Renderer { }

public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
public enum LightType { Spot = 0, Directional = 1, Point = 2 }
public sealed class Light : Behaviour
{
    public LightShadows shadows { get; set; }
    public LightType type { get; set; } = LightType.Point;
    public Color color { get; set; }
}

public sealed class LensFlare : Behaviour
{
    public float brightness { get; set; } = 1f;
}

public struct LOD
{
    public float screenRelativeTransitionHeight;
    public Renderer[] renderers;
    public LOD(float screenRelativeTransitionHeight, Renderer[] renderers) { this.screenRelativeTransitionHeight = screenRelativeTransitionHeight; this.renderers = renderers; }
}
public class LODGroup : Component
{
    LOD[] lods = new LOD[0];
    public LOD[] GetLODs() => (LOD[])lods.Clone();
    public void SetLODs(LOD[] lods) => this.lods = lods == null ? new LOD[0] : (LOD[])lods.Clone();
}

public sealed class RenderSettings : Object
{
    public static bool fog { get; set; }
}
