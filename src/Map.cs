using UnityEngine;

/// <summary>
/// The map panel: markers are laid under it, at the world's x/z scaled by scale (map units per
/// metre) from worldOrigin.
/// </summary>
public class Map : MonoBehaviour {
    public RectTransform container;
    public Vector3 worldOrigin = Vector3.zero;
    public float scale = 0.1f;

    public Transform markersParent {
        get { return this.container != null ? this.container : this.transform; }
    }

    public Vector2 WorldToMap(Vector3 position) {
        return new Vector2((position.x - this.worldOrigin.x) * this.scale, (position.z - this.worldOrigin.z) * this.scale);
    }
}
