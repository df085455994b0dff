/*
 * A shrine that heals every playable actor while the player stands within healDistance, and opens
 * the party window when used. Each frame Update measures the distance and counts a timer down. At
 * zero it heals each actor by a fraction of its maximum life and restarts the timer. Leaving range
 * resets the timer and fades the player's healing effect. A world-change handler, kept from
 * OnEnable until OnDestroy, fades the shrine and its body effect in or out for its own world.
 */
using UnityEngine;

public class char_selection_open : ObjectScript
{
	public Transform minimapMarker;
	public float healDistance = 4.0f;
	[Tooltip("Value 0 - 1")]
	public float healValue = 0.03f;
	public float healInterval = 1.0f;
	public FX onPlayerHealingFx;

	private float m_distance;
	private Transform m_cachedTransform;
	private float m_timer;

	public FX bodyFx;
	public bool specialSewerShrine;
	private bool _sewerShrineInteracted;
	private FX _playerFx;
	private FX _bodyFx;

	public override void Awake()
	{
		base.Awake();
		m_cachedTransform = this.transform;
		if(minimapMarker != null)
		{
			// Unparents the marker, so it no longer inherits this object's transform.
			minimapMarker.SetParent(null);
		}
	}

	public override void Start()
	{
		base.Start();
		// At start the body effect is spawned only in the dreamworld; later switches are handled
		// in OnWorldChanged.
		if(bodyFx && Game.isDreamworld) {
			if(_bodyFx == null) {
				_bodyFx = FX.Spawn<FX>(bodyFx, m_object.GetBodyMarker(Actor.BodyMarker.Pivot), false, true);
				_bodyFx.OverrideType(FX.FXType.Infinite);
			} else _bodyFx.OnSpawn();
		}
	}

	public void Update ()
	{
		m_distance = Vector3.Distance(m_cachedTransform.position, Game.player.GetBodyMarker(Actor.BodyMarker.Pivot).position);

		if(m_distance <= healDistance) {
			if(_playerFx == null && onPlayerHealingFx != null) {
				_playerFx = FX.Spawn(onPlayerHealingFx, Game.player.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity, Game.player.GetBodyMarker(Actor.BodyMarker.BodyCenter)).GetComponent<FX>();
			}
			// On the first entry the timer is still zero, so healing comes at once. After leaving
			// range the timer holds healInterval, so a later entry waits a full interval: with
			// 1.0, the first heal comes one second in.
			m_timer = Mathf.Max(m_timer - Time.deltaTime, 0);
			if(m_timer == 0) {
				for(int i = 0; i < Game.playableActors.Length; i++) {
					Actor actor = Game.playableActors[i];
					// Every playable actor is healed, not only the one the player controls; the
					// second argument is true only for Game.player.
					actor._OnHeal(actor.maximumLife * healValue, actor == Game.player);
				}
				
				m_timer = healInterval;
			}
		} else {
			// Keeping the timer full while out of range means a heal never fires on the very frame
			// the player steps back in.
			m_timer = healInterval;
			if(_playerFx != null) {
				_playerFx.FadeOut(FX.ComponentMask.All, 3);
				_playerFx = null;
			}
		}
	}

	public override void OnEnable()
	{
		base.OnEnable();
		
		if(Game.Instance != null) {
			// Removing before adding keeps a single subscription if OnEnable runs more than once.
			Game.Instance.worldChangeStarted -= this.OnWorldChanged;
			Game.Instance.worldChangeStarted += this.OnWorldChanged;
		}
	}

	public override void OnDisable()
	{
		base.OnDisable();

		if(_playerFx != null) {
			_playerFx.FadeOut(FX.ComponentMask.All, 3);
			_playerFx = null;
		}
	}

	private void OnDestroy()
	{
		// The handler stays while the shrine is disabled, as it fades the shrine back in for its
		// world; a destroyed shrine drops it.
		if(Game.Instance != null) {
			Game.Instance.worldChangeStarted -= this.OnWorldChanged;
		}
	}

    public override void OnHit (float damage) {

    }

    public override void OnDeath () {
		
    }
    
    public override void OnInteract () {
		// A sewer shrine ignores its first use: that call only sets the flag and returns, so the
		// party window opens from the second use on.
		if(specialSewerShrine && !_sewerShrineInteracted) {
			_sewerShrineInteracted = true;
			return;
		}
		
		Script.gui.setVisibilityPartyWindow(true);
		
		// Once the helper state is 2, the death tutorial is not shown again.
		if(Script.quest.getQuestHelperState("tutorial_shrine") != 2) {
			Script.quest.setQuestHelperState("tutorial_shrine", 2);
			TutorialManager.Show(TutorialMessageType.Ress_onDeath);
		}
    }

	private void OnWorldChanged(WorldType world) {
		// Shrines of type BOTH never fade here. Others fade in for their own world and fade out
		// for the other, along with the body and current shrine effects.
		if(m_object.switcherType != WorldType.BOTH) {
			FX additionalFX = m_object.currentShrineEffect;
			if(world == m_object.switcherType) {
				// An existing body effect is restarted with OnSpawn; otherwise a new infinite one
				// is spawned at the pivot, as in Start.
				if(_bodyFx == null && bodyFx != null) {
					_bodyFx = FX.Spawn<FX>(bodyFx, m_object.GetBodyMarker(Actor.BodyMarker.Pivot), false, true);
					_bodyFx.OverrideType(FX.FXType.Infinite);
				} else if(_bodyFx != null) _bodyFx.OnSpawn();
				m_object.FadeIn(1);
				
				if(additionalFX != null) {
					additionalFX.FadeIn(1, FX.FadeOutStyle.Default, FX.ComponentMask.Particles);
				}
			} else {
				m_object.FadeOut(1);
				if(_bodyFx) {
					_bodyFx.FadeOut(FX.ComponentMask.All, 3);
				}
				
				if(additionalFX != null) {
					additionalFX.FadeOut(1, FX.FadeOutStyle.Default, FX.ComponentMask.Particles, 3);
				}
			}
		}
	}
}
