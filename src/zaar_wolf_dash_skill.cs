/*
 * Sends a row of wolf FX forward for a fixed duration. The center wolf carries a projectile that
 * applies the listed effects to whatever it hits. OnCast spawns the wolves and the projectile.
 * Update slides the wolves along their forward, fades them near the end, and ends the projectile
 * shortly before the duration. Afterwards, a delayed coroutine removes the wolves and this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class zaar_wolf_dash_skill : SkillScript 
{
	public FX wolfPrefab;
	public Material wolfMaterial;
	public float wolfsOffset = 1;
	public float wolfsInitialOffset;
	public float fadeOutDuration = 0.4f;
	public float duration = 2f;
	/// <summary>
	/// Distance each wolf covers over the full duration.
	/// </summary>
	public float moveDestionation = 10;
	public Projectile projectile;
	public RPGEffect[] effects;

	//**Fx On Spawn And Despawn of Wolfs**
	public FX onSpawnWolfFx;
	public FX onDespawnWolfFx;

	/// <summary>
	/// The spawn loop runs from -2 up to this count minus 2, so a count of five gives a row
	/// centered on offset 0.
	/// </summary>
	int m_wolfsCount = 5;
	float m_timer;
	List<FX> m_spawns = new List<FX>();
	/// <summary>
	/// Pairs each wolf with its row start position, which Update uses as the Lerp origin.
	/// </summary>
	List<KeyValuePair<FX, Vector3>> m_spawnsPos = new List<KeyValuePair<FX, Vector3>>();
	bool m_ended;
	Actor m_caster;
	Projectile m_proj;
	List<FX> _fxs = new List<FX>();
	Vector3 m_direction;
	bool m_fadedOut;
	bool m_started;
	bool _projEnded = false;

	public override void Preload()
	{
		base.Preload();

		if(projectile != null)
			projectile.Preload();
	}

	public void Update () 
	{
		if(!m_started)
			return;

		if(m_timer < duration)
		{
		    m_timer += Time.deltaTime;

		    // With duration 2 and fade 0.4, the fade starts after 1.6 s. m_fadedOut keeps it to a
		    // single pass.
		    if(m_timer > duration - fadeOutDuration && !m_fadedOut)
			{
				m_fadedOut = true;

			    for(int i = 0; i < m_spawns.Count; i++)
				{
				    m_spawns[i].FadeOut(FX.ComponentMask.All, 3);

					if(onDespawnWolfFx != null)
						FX.Spawn(onDespawnWolfFx, m_spawns[i].transform.position, Quaternion.identity);
				}
			}

		    foreach (var pair in m_spawnsPos)
			{
				// The endpoint uses the wolf's current forward, which is reset to the cast
				// direction each frame.
				Vector3 endPos = pair.Value + pair.Key.transform.forward * moveDestionation;
			    pair.Key.transform.position = Vector3.Lerp(pair.Value, endPos, m_timer / duration);
				pair.Key.transform.forward = m_direction;
			}

		    // Ending the projectile 0.3 s early stops its hits before the wolves finish.
		    if(!_projEnded && m_timer > duration - 0.3f)
			{
				if(m_proj != null)
					m_proj.End(m_proj.transform.position);
				_projEnded = true;
			}
		}else if(!m_ended)
		{
			// Runs only once, because m_ended and m_started both block repeats.
			m_ended = true;
			m_started = false;

			if(m_proj != null)
				m_proj.End(m_proj.transform.position);

			for(int i = 0; i < _fxs.Count; i++)
				_fxs[i].FadeOut(FX.ComponentMask.All, 3);

			// Waits the fade duration so the fades can play before the wolves are removed.
			StartCoroutine(Destroy(fadeOutDuration));
		}
	}

	public override bool OnCast(Actor caster, Transform target)
	{
		_fxs.Clear();
		m_started = true;
		m_caster = caster;


		PawnController pawn = m_caster as PawnController;

		if (pawn)
		{
			// Faces the target, from caster toward target.
			pawn.Face2DInstantly(target.position - caster.transform.position);
		}

		m_fadedOut = false;

		m_spawns.Clear();
		m_spawnsPos.Clear();
		m_direction = caster.transform.forward;

		// The row center sits wolfsInitialOffset behind this object. With wolfsOffset 1, the
		// wolves sit at -2, -1, 0, 1 and 2 units along the caster's right.
		Vector3 startPos = transform.position - transform.forward * wolfsInitialOffset;
		for(int i = -2; i < m_wolfsCount - 2; i++)
		{
			Vector3 pos = startPos + caster.transform.right * (wolfsOffset * i);

			// Spawned at this object's position. The first Update then places each wolf along its
			// Lerp from its row position.
			FX spawn =  FX.Spawn(wolfPrefab, transform.position, Quaternion.LookRotation(m_direction, Vector3.up)).GetComponent<FX>();
			if(wolfMaterial != null)
			{
				Renderer skinnedRender = spawn.GetComponentInChildren<Renderer>();
				if(skinnedRender != null)
				{
					skinnedRender.material = wolfMaterial;
				}
			}

			m_spawns.Add(spawn);
			m_spawnsPos.Add(new KeyValuePair<FX, Vector3>(spawn, pos));
			spawn.FadeIn();

			// Only the center wolf, where i is 0, carries the projectile.
			if(i == 0)
				m_proj = _SpawnProjectile(projectile.gameObject, pos, Quaternion.identity, spawn.transform);

			if(onSpawnWolfFx != null)
				_fxs.Add(FX.Spawn(onSpawnWolfFx, pos, Quaternion.identity, spawn.transform).GetComponent<FX>());

			VikingSerialization.IgnoreSerializable(spawn);
		}

		m_timer = 0;
		m_ended = false;
		_projEnded = false;

	    return false;
	}

	IEnumerator Destroy(float delay)
	{
		yield return new WaitForSeconds(delay);

		for(int i = 0; i < m_spawns.Count; i++)
			m_spawns[i].RemoveFromScene(true, true);

		Destroy(gameObject);
	}

	/// <summary>
	/// Hit callback for the projectile. It looks for an Actor on the hit object, then on its
	/// parents, and applies every effect with the caster as source.
	/// </summary>
	protected void OnHit(Projectile proj, GameObject go)
	{
		if (effects != null && effects.Length > 0)
		{
			Actor act = go.GetComponent<Actor>();
			if (!act)
				act = go.GetComponentInParent<Actor>();

			if (act)
			{
				for (int i = 0; i < effects.Length; i++)
				{
					act.AddRPGEffect(effects[i], m_caster.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Takes a pooled instance and parents it to the wolf at zero offset, turned 90 degrees. It
	/// gives the projectile the caster's attack mask and hooks OnHit before launching.
	/// </summary>
	private Projectile _SpawnProjectile(GameObject pgo, Vector3 pos, Quaternion rotation, Transform attach)
	{
		GameObject go = Lean.LeanPool.Spawn(pgo, pos, rotation);
		go.name = "WolfDashProjectile";
		go.transform.parent = attach;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.AngleAxis(90, Vector3.up);
		Projectile proj = go.GetComponent<Projectile>();
		proj.targetMask = m_caster.attackMask;
		proj.hitDelegate += OnHit;
		proj.Launch(m_caster);
		return proj;
	}
}
