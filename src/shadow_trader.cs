/*
 * Controls a trader that is shown only in the dream world. It registers with Game as a switchable
 * object, fades itself and its body effect in or out, and turns talking and targeting on or off.
 * On each frame while the shop is closed, Update compares the player's world with _state and calls
 * Activate or Deactivate once per change. The world-switch callbacks handle the first placement:
 * the dream switch spawns the body effect once, and a first real-world switch hides the trader at
 * once. Interacting plays an optional effect and starts the trader's dialogue.
 */
using System;
using Lean;
using UnityEngine;

public class shadow_trader : ActorScript, brireto.ISwitchable {
    public FX bodyFx;
    public FX spawnTraderFx;
    public FX interactionFx;

    public Transform minimapMarker;

    /// <summary>
    /// Spawned once by SwitchToDreamworld and reused afterwards; until then the fades skip it.
    /// </summary>
    private FX m_bodyFxInstance;

    private Transform m_cachedTransform;
    private AIController _aiController;
    private Outline _outline;

    public float visibleDistance = 4f;
    /// <summary>
    /// True until either switch callback runs; only a real-world switch while it is still true
    /// hides the trader instantly.
    /// </summary>
    private bool _initialSwitch = true;

    enum State {
        None, Active, Inactive,
    }

    /// <summary>
    /// None at first, so the first Update with a player always calls Activate or Deactivate.
    /// </summary>
    [NonSerialized] private State _state = State.None;

    public override void Awake() {
        base.Awake();

        m_cachedTransform = base.transform;
        _aiController = m_actor as AIController;
        _outline = GetComponent<Outline>();

        // Detach minimap marker to chill higher in Hierarchy.
        if (minimapMarker != null) {
            minimapMarker.SetParent(null);
        }

        // One pooled instance of each effect is made ahead of use.
        LeanPool.Preload(bodyFx, 1);
        LeanPool.Preload(spawnTraderFx, 1);
        LeanPool.Preload(interactionFx, 1);
        (m_actor as AIController).carveWhenStationary = false;
    }

    public override void Start() {
        base.Start();
        // RegisterSwitchable already applies the current world, so the switch below runs a second
        // time, when _initialSwitch is already false.
        RegisterSwitchable();
        if (Game.isDreamworld) {
            SwitchToDreamworld();
        } else {
            SwitchToRealworld();
        }
    }

    private void OnDestroy() {
        RemoveSwitchable();
    }

    private void Update() {
        // While the shop is open the state is left as it is, even if the world changes.
        if (Game.player != null && !GuiMain.Instance.shopOpen) {
            if (Game.player.switcherType == WorldType.REALWORLD && _state != State.Inactive) {
                Deactivate();
            } else if (Game.player.switcherType == WorldType.DREAMWORLD && _state != State.Active) {
                Activate();
            }
        }
    }

    public override void OnDisable() {
        base.OnDisable();
    }

    //
    // ObjectScript Interface
    //
    public override void OnInteract() {
        if (interactionFx) {
            FX.Spawn(interactionFx, transform.position, Quaternion.identity);
        }
        Script.dialogue.startDialogue("dialogue_shadow_trader", true, true);
    }

    public override void OnHit(float damage) {
        
    }

    public override void OnDeath() {
    }

    //
    // gf.ISwitchable Interface
    //
    public void RemoveSwitchable() {
        if (Game.Instance != null) {
            Game.Instance._RemoveSwitchableObject(this);
        }
    }

    public void RegisterSwitchable() {
        if (Game.Instance != null) {
            Game.Instance._AddSwitchableObject(this);
        }
        
        if (Game.isDreamworld) {
            SwitchToDreamworld();
        } else {
            SwitchToRealworld();
        }
    }

    public void SwitchToRealworld() {
        // Fade out shadow in realworld and disable interaction.
        if (_initialSwitch) {
            if (_outline != null) {
                _outline.RefreshGraphics();
            }
            m_actor.FadeOut(0f);
            if (_aiController != null) {
                _aiController.canInteract = false;
                _aiController.targettable = false;
                _aiController.interactionUI = false;
            }
            _initialSwitch = false;
        }
        if (m_bodyFxInstance != null) {
            m_bodyFxInstance.FadeOut();
        }

        // Both switch callbacks disable the nav agent.
        m_actor.agent.enabled = false;
    }

    public void SwitchToDreamworld() {
        // Cleared here as well, so a later real-world switch only fades the body effect and leaves
        // the gradual fade to Deactivate.
        _initialSwitch = false;
        if (m_bodyFxInstance == null) {
            m_bodyFxInstance = FX.Spawn(bodyFx, m_actor.GetBodyMarker(Actor.BodyMarker.BodyCenter), true, true).GetComponent<FX>();
        }

        m_actor.agent.enabled = false;
    }

    public WorldType switcher {
        get {
            return WorldType.BOTH;
        }
    }

    void Activate() {
        _state = State.Active;
        if (m_bodyFxInstance != null) {
            // OnSpawn is called on the existing body effect rather than spawning a new one.
            m_bodyFxInstance.OnSpawn();
        }
        if (_aiController != null) {
            _aiController.canInteract = true;
            _aiController.targettable = true;
            _aiController.interactionUI = true;
        }
        m_actor.FadeIn(0.7f);
    }

    void Deactivate() {
        _state = State.Inactive;
        if (m_bodyFxInstance != null) {
            m_bodyFxInstance.FadeOut();
        }
        _aiController.canInteract = false;
        _aiController.targettable = false;
        _aiController.interactionUI = false;
        // An inactive GameObject is faded out at once instead of over 0.7 seconds.
        m_actor.FadeOut(m_actor.gameObject.activeSelf ? 0.7f : 0f);
    }
}
