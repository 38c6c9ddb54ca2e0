using UnityEngine;

/// <summary>
/// One coin of a CollectableGroup.
/// </summary>
public class CollectableItem : MonoBehaviour {
    public bool picked;

    void OnTriggerEnter(Collider other) {
        CollectableGroup group = this.GetComponentInParent<CollectableGroup>();
        if (group != null) {
            group.OnItemTriggerEnter(this, other);
        }
    }
}
