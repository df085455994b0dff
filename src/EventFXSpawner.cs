/*
 * Spawns pooled effects from animation events. Start preloads four instances of each listed
 * effect. OnSpawnFX finds the entry whose effect name matches the event string, rolls the event's
 * integer as a percent chance, and spawns the effect at the Actor's body marker or at this
 * transform.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Attach this script to the object with animation, so it will spawn 
/// specified effects based on the animation event events
/// </summary>
public sealed class EventFXSpawner : MonoBehaviour 
{
    private Actor _actor;
	public List<SlotFx> effects = new List<SlotFx>();

    void Awake()
    {
        _actor = GetComponent<Actor>();
    }
    
    void Start()
	{
		foreach (SlotFx slotFx in effects) 
		{
			Lean.LeanPool.Preload (slotFx.fx, 4);
		}
	}

	void OnSpawnFX(AnimationEvent animationEvent)
	{
		string fx = animationEvent.stringParameter;
		int animProbability = animationEvent.intParameter;
		
		// Events naming inventory_stand are dropped while a GuiMain instance exists with its
		// character screen hidden.
		if(fx.Contains("inventory_stand")&&GuiMain.Instance&&!GuiMain.Instance.visiblecharacterScreen)
		{
			return;
		}

	   	foreach (SlotFx slotFx in effects) 
		{
			if(slotFx.fx!=null&&slotFx.fx.name==fx)
			{ 
                int r = Random.Range(0,101);

                // r runs from 0 to 100. A value of 0, or 100 and above, always spawns; 30 passes
                // only for r from 0 to 29. A failed roll lets later entries with the same name
                // roll again.
                if ( animProbability == 0 || r < animProbability || animProbability >= 100)
                {
                    if (_actor)
                    {
                        if (_actor.CheckAnimationEventValidity(animationEvent))
                        {
                            FX.Spawn(slotFx.fx, _actor.GetBodyMarker(slotFx.marker), slotFx.stay, true);
                        }
                    }
                    else
                    {
                        FX.Spawn(slotFx.fx, transform, slotFx.stay, true);
                    }
                    break;
                }
			}
		}
	}
}
