/*
 * Keeps a totem present only in the dreamworld. It registers with Game as a switchable object,
 * takes its starting state from Game.isDreamworld and unregisters when destroyed. In the real
 * world its renderers are hidden and it can be neither targeted nor attacked. In the dreamworld it
 * is attackable, and it is shown and targetable only while alive.
 */
using UnityEngine;

public class greyclaw_totem : ActorScript, brireto.ISwitchable {
    private Renderer[] m_renderers;

    public override void Start() {
        base.Start();
        RegisterSwitchable();
        // GetComponents finds renderers on this GameObject only, not on its children.
        m_renderers = GetComponents<Renderer>();
        if(Game.isDreamworld) {
            SwitchToDreamworld();
        } else {
            SwitchToRealworld();
        }
    }

    public void OnDestroy() {
        RemoveSwitchable();
    }

    public override void OnDeath() {
    }

    public override void OnInteract() {
    }

    public override void OnHit(float damage) {
    }

    public void SwitchToRealworld() {
        if(m_renderers != null && m_renderers.Length > 0) {
            for(int i = 0; i < m_renderers.Length; i++) {
                m_renderers[i].enabled = false;
            }
        }
        (m_actor as AIController).MakeTargettable(false);
        (m_actor as AIController).canBeAttacked = false;
    }

    public void SwitchToDreamworld() {
        if(m_renderers != null && m_renderers.Length > 0) {
            for(int i = 0; i < m_renderers.Length; i++) {
                // A dead totem stays hidden and untargetable after a switch back to the
                // dreamworld.
                m_renderers[i].enabled = (m_actor.isDead) ? false : true;
            }
        }
        (m_actor as AIController).MakeTargettable((m_actor.isDead) ? false : true);
        (m_actor as AIController).canBeAttacked = true;
    }


    #region Switcher
    public void RegisterSwitchable() {
        if(Game.Instance != null) {
            Game.Instance._AddSwitchableObject(this);
        }
    }

    public void RemoveSwitchable() {
        if(Game.Instance != null) {
            Game.Instance._RemoveSwitchableObject(this);
        }
    }

    public WorldType switcher {
        get { return(WorldType.DREAMWORLD); }
    }
    #endregion
}
