using UnityEngine;

/// <summary>
/// Puts a copy of a marker on the map and keeps it at this object's place (a car's marker follows
/// it; a challenge's marker is placed once).
/// </summary>
public class MapMarker : MonoBehaviour {
    public bool isPlayer;
    public bool isChallenge;
    public RectTransform marker;
    public Map map;

    private bool hidden;

    public void IntantiateMarker(RectTransform markerPrefab, Map map, bool isChallenge) {
        if (this.marker != null) {
            Destroy(this.marker.gameObject);
            this.marker = null;
        }

        this.map = map;
        this.isChallenge = isChallenge;

        if (markerPrefab == null || map == null) {
            return;
        }

        this.marker = Instantiate(markerPrefab);
        this.marker.name = this.name + "_MapMarker";
        this.marker.SetParent(map.markersParent, false);
        this.marker.gameObject.SetActive(!this.hidden);

        // The player's marker is drawn over the others.
        if (this.isPlayer) {
            this.marker.SetAsLastSibling();
        }

        this.UpdatePosition();
    }

    public void Show() {
        this.hidden = false;
        if (this.marker != null) {
            this.marker.gameObject.SetActive(true);
        }
    }

    public void Hide() {
        this.hidden = true;
        if (this.marker != null) {
            this.marker.gameObject.SetActive(false);
        }
    }

    void LateUpdate() {
        if (!this.isChallenge) {
            this.UpdatePosition();
        }
    }

    void OnDestroy() {
        if (this.marker != null) {
            Destroy(this.marker.gameObject);
        }
    }

    private void UpdatePosition() {
        if (this.marker != null && this.map != null) {
            this.marker.anchoredPosition = this.map.WorldToMap(this.transform.position);
        }
    }
}
