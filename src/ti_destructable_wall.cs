/*
 * A breakable secret wall that opens on the first hit as well as on death. It turns off its
 * collider, interaction and attackability, sets ti_secret_animwall to 2 and unlocks
 * ti_secret_chest.
 */
using UnityEngine;

public class ti_destructable_wall : ObjectScript
{
    #region Methods

    #region Public Methods

    public override void Start()
    {
        base.Start();
    }

    public override void OnHit(float damage)
    {
        m_object.gameObject.GetComponent<BoxCollider>().enabled = false;
        Script.obj.makeInteractable(m_object, false);
        Script.obj.makeAttackable(m_object.uniqueName, false);
        // The cellar map start plays the wall's open animation on load when this state is 2.
        Script.quest.setQuestHelperState("ti_secret_animwall", 2);
        ScriptShadows.enable_interaction("ti_secret_chest");
        Script.quest.setQuestHelperState("ti_secret_chest", 1);
    }

    public override void OnDeath()
    {
        m_object.gameObject.GetComponent<BoxCollider>().enabled = false;
        Script.obj.makeInteractable(m_object, false);
        Script.obj.makeAttackable(m_object.uniqueName, false);
        Script.quest.setQuestHelperState("ti_secret_animwall", 2);
        ScriptShadows.enable_interaction("ti_secret_chest");
        Script.quest.setQuestHelperState("ti_secret_chest", 1);
    }

    public override void OnInteract()
    { }

    #endregion

    #endregion
}
