/*
 * Interacting adds the configured potion item, skipped when the name is empty, then disables this
 * object by its own name.
 */
using UnityEngine;

public class ch1_hos_potion_object : ObjectScript {

    public string potionItemName = string.Empty;
    
    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
        if (!string.IsNullOrEmpty(potionItemName))
            ScriptShadows.add_item(potionItemName);

        Script.actor.enableObjects(false, m_object.name);
    }
    
}
