/*
 * Places a UI marker for each tracked target, from the target's offset to the centre. AddMarker
 * stores the target and its marker, which is null without a prefab, at the same index in two
 * parallel lists. LateUpdate drops destroyed targets and repositions the rest, and UpdateMarker
 * maps the world x/z offset into radar units, clamped to the radius.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows tracked targets round a centre (the main camera unless set): a target range metres away
/// sits at the radar's edge (radius units), farther ones stay on the edge.
/// </summary>
public class Radar : MonoBehaviour {
    public RectTransform markerPrefab;
    public RectTransform container;
    public Transform center;
    public float range = 300f;
    public float radius = 100f;

    private readonly List<Transform> targets = new List<Transform>();
    /// <summary>
    /// Stays index-aligned with targets; a null marker is still added so both lists keep the same
    /// length.
    /// </summary>
    private readonly List<RectTransform> markers = new List<RectTransform>();

    public RectTransform AddMarker(Transform target) {
        RectTransform marker = null;
        if (this.markerPrefab != null) {
            marker = Instantiate(this.markerPrefab);
            marker.name = target.name + "_RadarMarker";
            marker.SetParent(this.container != null ? this.container : this.transform, false);
            marker.gameObject.SetActive(true);
        }

        this.targets.Add(target);
        this.markers.Add(marker);
        this.UpdateMarker(this.targets.Count - 1);
        return marker;
    }

    public void Show() {
        this.gameObject.SetActive(true);
    }

    public void Hide() {
        this.gameObject.SetActive(false);
    }

    void LateUpdate() {
        // Walks backward so RemoveAt does not shift entries that have not been visited yet.
        for (int i = this.targets.Count - 1; i >= 0; i--) {
            // A destroyed target takes its marker with it.
            if (this.targets[i] == null) {
                if (this.markers[i] != null) {
                    Destroy(this.markers[i].gameObject);
                }
                this.targets.RemoveAt(i);
                this.markers.RemoveAt(i);
                continue;
            }
            this.UpdateMarker(i);
        }
    }

    private void UpdateMarker(int i) {
        RectTransform marker = this.markers[i];
        if (marker == null) {
            return;
        }

        // The centre is resolved lazily; with no main camera, markers keep their last positions.
        if (this.center == null && Camera.main != null) {
            this.center = Camera.main.transform;
        }
        if (this.center == null) {
            return;
        }

        Vector3 offset = this.targets[i].position - this.center.position;
        // With radius 100 and range 300, a target 150 m east lands at (50, 0), and one 600 m east
        // is clamped from 200 to 100.
        float k = this.radius / this.range;
        float x = offset.x * k;
        // World z becomes the radar's y, and height is ignored.
        float y = offset.z * k;
        float length = Mathf.Sqrt(x * x + y * y);
        // A target 300 m east and 300 m north maps to (100, 100), length 141.4, which is scaled
        // down to (70.7, 70.7).
        if (length > this.radius) {
            x *= this.radius / length;
            y *= this.radius / length;
        }
        marker.anchoredPosition = new Vector2(x, y);
    }
}
