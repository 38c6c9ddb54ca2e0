using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A set of coins (its CollectableItem children). The collector picks an item up by touching its
/// trigger or by coming within pickRadius of it; the item hides and onPickUp is raised. Picked
/// items are saved under a key of the group's name and stay hidden when the group loads again.
/// </summary>
public class CollectableGroup : MonoBehaviour {
    [Serializable]
    public class CollectableGroupEvent : UnityEvent<CollectableGroup, CollectableItem> {
    }

    public Transform collector;
    public float pickRadius = 3f;
    public CollectableItem[] items;
    public CollectableGroupEvent onPickUp = new CollectableGroupEvent();

    // Indices of the picked items, kept apart from the items so that they can be saved after the
    // scene's objects are gone (Gameplay saves as GameScene unloads).
    private readonly List<string> picked = new List<string>();

    public string playerPrefsKey {
        get { return "collectableGroup_" + this.name; }
    }

    void Awake() {
        if (this.items == null || this.items.Length == 0) {
            this.items = this.GetComponentsInChildren<CollectableItem>();
        }
        this.LoadPlayerPrefs();
    }

    void Update() {
        if (this.collector == null) {
            return;
        }

        float sqrRadius = this.pickRadius * this.pickRadius;
        for (int i = 0; i < this.items.Length; i++) {
            CollectableItem item = this.items[i];
            if (item == null || item.picked || !item.gameObject.activeSelf) {
                continue;
            }
            if ((item.transform.position - this.collector.position).sqrMagnitude <= sqrRadius) {
                this.PickUp(item);
            }
        }
    }

    /// <summary>
    /// Called by an item whose trigger something entered; only the collector's car picks it.
    /// </summary>
    public void OnItemTriggerEnter(CollectableItem item, Collider other) {
        if (this.collector == null || item.picked) {
            return;
        }
        Car car = other.GetComponentInParent<Car>();
        if (other.transform == this.collector || (car != null && car.transform == this.collector)) {
            this.PickUp(item);
        }
    }

    public void PickUp(CollectableItem item) {
        if (item.picked) {
            return;
        }
        item.picked = true;
        item.gameObject.SetActive(false);
        this.picked.Add(Array.IndexOf(this.items, item).ToString());
        this.onPickUp.Invoke(this, item);
    }

    /// <summary>
    /// Saves the indices of the picked items, comma separated.
    /// </summary>
    public void SavePlayerPrefs() {
        PlayerPrefs.SetString(this.playerPrefsKey, string.Join(",", this.picked));
    }

    public void LoadPlayerPrefs() {
        string saved = PlayerPrefs.GetString(this.playerPrefsKey, string.Empty);
        if (string.IsNullOrEmpty(saved)) {
            return;
        }
        foreach (string part in saved.Split(',')) {
            int index;
            if (int.TryParse(part, out index) && index >= 0 && index < this.items.Length && this.items[index] != null) {
                this.items[index].picked = true;
                this.picked.Add(part);
                this.items[index].gameObject.SetActive(false);
            }
        }
    }
}
