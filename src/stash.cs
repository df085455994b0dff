/*
 * An object that opens the stash when used, moves its minimap marker out of its own hierarchy, and
 * fades in or out as the world changes when it belongs to only one world.
 */
using UnityEngine;

public class stash : ObjectScript {

    public Transform minimapMarker;

    public override void Awake() {
        base.Awake();

        // Detach minimap marker to chill higher in Hierarchy.
        if (minimapMarker != null) {
            minimapMarker.SetParent(null);
        }
    }

    public override void OnEnable() {
        base.OnEnable();
        if (Game.Instance != null) {
            Game.Instance.worldChangeStarted -= OnWorldChanged;
            // Removing first keeps one subscription however often the stash is enabled.
            Game.Instance.worldChangeStarted += OnWorldChanged;
        }
    }

    public override void OnHit(float damage) { }
    public override void OnDeath() { }

    public override void OnInteract() {
        ScriptShadows.open_stash();
    }

    private void OnWorldChanged(WorldType world) {
        if (m_object.switcherType != WorldType.BOTH) {
            if (world == m_object.switcherType) {
                m_object.FadeIn();
            } else {
                m_object.FadeOut();
            }
        }
    }
}
