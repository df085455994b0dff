/*
 * Trigger component that turns an item's outline on when a collider on the game's pick layers
 * enters its trigger volume, and off when that collider leaves. Both handlers look for the Item on
 * the collider's own object first and then on its parents. They do nothing when neither has one or
 * when the item has no outline.
 */
using UnityEngine;

public sealed class ItemsHighlighter : MonoBehaviour {

    public void OnTriggerEnter(Collider col) {
        var colliderGO = col.gameObject;
        // (HACK) collider layers are only meant for items
        if (UnityUtils.IsInLayer(colliderGO.layer, Game.Instance.pickMask)) {
            var colliderOnItem = colliderGO.GetComponent<Item>();
            if (colliderOnItem == null) {
                colliderOnItem = colliderGO.GetComponentInParent<Item>();
            }

            if (colliderOnItem != null && colliderOnItem.outline != null) {
                colliderOnItem.outline.SetVisible(true);
            }
        }
    }

    public void OnTriggerExit(Collider col) {
        var colliderGO = col.gameObject;
        // (HACK) collider layers are only meant for items
        if (UnityUtils.IsInLayer(colliderGO.layer, Game.Instance.pickMask)) {
            var colliderOnItem = colliderGO.GetComponent<Item>();
            if (colliderOnItem == null) {
                colliderOnItem = colliderGO.GetComponentInParent<Item>();
            }

            if (colliderOnItem != null && colliderOnItem.outline != null) {
                colliderOnItem.outline.SetVisible(false);
            }
        }
    }
}
