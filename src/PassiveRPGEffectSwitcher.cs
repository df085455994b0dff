/*
 * Keeps an actor's passive effects in step with the current world. Start adds the constant list
 * once, applies the list for the current world and subscribes to Game.Instance.worldChanged. On
 * each change the other world's effects are removed and the new world's effects are added, always
 * with this gameObject as source. OnDestroy drops the subscription.
 */
using System.Collections.Generic;
using UnityEngine;

public class PassiveRPGEffectSwitcher : MonoBehaviour
{
    public RPGActor                 actor;
    public List<RPGEffect>          constantPassiveEffects = new List<RPGEffect>();
    public List<RPGEffect>          realPassiveEffects = new List<RPGEffect>();
    public List<RPGEffect>          dreamPassiveEffects = new List<RPGEffect>();

    // Use this for initialization
    void Start()
    {
        // Falls back to an RPGActor on the same object when none is assigned.
        if(actor == null)
            actor = GetComponent<RPGActor>();

        Game.Instance.worldChanged += ApplyEffects;
        // Turns the dream flag into 1 or 0 and casts it to WorldType, which relies on REALWORLD
        // and DREAMWORLD having those values.
        ApplyEffects((WorldType) (Game.isDreamworld ? 1 : 0));

        ApplyConstantEffects();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        // The Game.Instance check lets the unsubscribe be skipped when no game instance exists.
        if(Game.Instance)
        {
            Game.Instance.worldChanged -= ApplyEffects;
        }
    }

    public void ApplyConstantEffects()
    {
        if(constantPassiveEffects.Count > 0)
        {
            for(int i=0; i<constantPassiveEffects.Count; i++)
            {
                if(constantPassiveEffects[i] != null)
                {
                    actor.AddRPGEffect(constantPassiveEffects[i], gameObject);
                }
            }
        }
    }

    public void ApplyEffects(WorldType world)
    {
        // Any other WorldType value changes nothing.
        if(world == WorldType.REALWORLD)
        {
            ApplyRealEffects();
        }
        else if(world == WorldType.DREAMWORLD)
        {
            ApplyDreamEffects();
        }
    }

    private void ApplyRealEffects()
    {
        // Removes before adding, so an effect in both lists ends up added.
        if(dreamPassiveEffects.Count > 0)
        {
            for(int i=0; i<dreamPassiveEffects.Count; i++)
            {
                if(dreamPassiveEffects[i] != null)
                {
                    actor.RemoveRPGEffect(dreamPassiveEffects[i], gameObject);
                }
            }
        }

        if(realPassiveEffects.Count > 0)
        {
            for(int i=0; i<realPassiveEffects.Count; i++)
            {
                if(realPassiveEffects[i] != null)
                {
                    actor.AddRPGEffect(realPassiveEffects[i], gameObject);
                }
            }
        }
    }

    private void ApplyDreamEffects()
    {
        if(realPassiveEffects.Count > 0)
        {
            for(int i=0; i<realPassiveEffects.Count; i++)
            {
                if(realPassiveEffects[i] != null)
                {
                    actor.RemoveRPGEffect(realPassiveEffects[i], gameObject);
                }
            }
        }

        if(dreamPassiveEffects.Count > 0)
        {
            for(int i=0; i<dreamPassiveEffects.Count; i++)
            {
                if(dreamPassiveEffects[i] != null)
                {
                    actor.AddRPGEffect(dreamPassiveEffects[i], gameObject);
                }
            }
        }
    }
}
