/*
 * Runs a boss encounter in which Mara is sent to a healer point, where she is vulnerable, while
 * the player pushes sealed balls onto ground switches; later she is swapped for a demonic actor.
 * Each barrier is released (its shell opens and its ball can be pushed), may be locked again and
 * reopened, and is finished when Update sees its ball near the switch, reports the index through
 * onBallFinished and FinalizeBall runs. ReleaseBall and LockCurrentBall always act on the
 * highest-index barrier not yet unlocked, so barriers are worked from the end of the array down to
 * 0. Each cutscene coroutine turns off input, menus, GUI and camera shake at its start and turns
 * them back on at its end, and it advances quest main6_8 along the way. Summoned enemies are
 * tracked in _spawnedDemonz and removed through their death callback.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class ch6_mara_bossfight : MonoBehaviour
{
	/// <summary>
	/// Camera settings shared by the cutscenes. The larger-valued CameraSpeedSlow is passed while
	/// the camera moves to a new target, and CameraSpeed once it is back on the player.
	/// CameraOffsetClose is used for close-ups of the healer point and the crucible.
	/// </summary>
	public static float CameraSpeed = 2.5f;
	public static float CameraSpeedSlow = 30f;
	public static float CameraOffset = 13.5f;
	public static float CameraOffsetClose = 11f;

	/// <summary>
	/// Static, so its value outlives this component. Awake resets it to 0, MutationPhase sets it to
	/// 2, and SummonDemons picks its enemy mix from it.
	/// </summary>
	[HideInInspector] public static int Phase;

	/// <summary>
	/// Bark ids played by MaraCrucibleBark in array order, wrapping back to the first.
	/// </summary>
	private int[] _barksSet = new[]
	{
		15270,
		15271,
		15272,
		15276,
		15277,
		15278,
		15279,
	};
	
	/// <summary>
	/// Raised by Update with the index of the barrier whose released ball has reached its ground
	/// switch.
	/// </summary>
	public delegate void BallFinished(int index);
	public BallFinished onBallFinished;
	
	/// <summary>
	/// Per-barrier state kept in a struct array. Elements are values, so the flags are changed
	/// either through barriers[i] directly or by copying the element, editing the copy and storing
	/// it back.
	/// </summary>
	[Serializable]
	public struct MaraBarrier
	{
		public Helper circle;
		public FX circleFallFX;

		public Animator shell;
		public UnityEngine.AI.NavMeshObstacle shellObstacle;
	
		public PushableObstacle ball;
		public Animator ballShell;
		public UnityEngine.AI.NavMeshObstacle ballObstacle;
	
		public Helper groundSwitch;

		public string       shieldLayerName;
		public FX		    shieldDestFX;

		/// <summary>
		/// Runtime progress flags: _released is set once _ReleaseBall opens the shell, and
		/// _unlocked once _FinalizeBall accepts the ball. Update, ReleaseBall and LockCurrentBall
		/// skip barriers whose _unlocked is true.
		/// </summary>
		[NonSerialized] public bool _unlocked;
		[NonSerialized] public bool _released;
		/// <summary>
		/// Circle effect spawned at the switch on release, and faded out later by _FinalizeBall or
		/// _MutationPhase.
		/// </summary>
		[NonSerialized] public FX _currentCircleActiveFX;

	}

	public FX transformFX;
	public FX circleActiveFX;
	public FX ballReleaseFX;
	public FX ballLockFX;
	public FX ballDoneFX;
	public FX ballDestFX;
	public FX teleportFX;
	public FX teleportEndFX;
	public FX healingFX;
	public FX crucibleCorruptFX;

	/// <summary>
	/// Live healing beam instance; null while none is showing.
	/// </summary>
	private FX m_healingFX;

	public MaraBarrier[]	barriers;
	public GameObject       crucible;
	public GameObject       crucibleCrown;
	public Material 	    crucibleCrownMaterial;
	public FX               endDialogueCrucibleFX;
	public FX               endDialogueTremorFX;

	/// <summary>
	/// Next position in _barksSet.
	/// </summary>
	int _barkIndex = 0;

	/// <summary>
	/// Shared by _ReleaseBall and _UnlockBall, so only the first of them to run plays Mara's bark
	/// and summons demons; later runs take the short path.
	/// </summary>
	bool _demonsBark = false;

	private static ch6_mara_bossfight s_Instance;

	public void Awake()
	{
		s_Instance = this;

		// Balls start unpushable; _ReleaseBall and _UnlockBall enable PushableObstacle again once
		// a shell opens.
		for (int i = 0; i < barriers.Length; i++)
		{
			barriers[i].ball.GetComponent<PushableObstacle>().enabled = false;
		}

		_spawnedDemonz.Clear();
		// Phase is static, so a value left from an earlier run of the fight would otherwise change
		// which enemies SummonDemons spawns.
		Phase = 0;

	}

	[NonSerialized] float _demonSpawnCooldown = 0;

	public void Update()
	{
		// Checks only balls that are released but not yet accepted. The test uses squared
		// distance, so 1.5 means within about 1.22 units (1.22 × 1.22 ≈ 1.5).
		for (int i = barriers.Length - 1; i >= 0; i--)
		{
			if (!barriers[i]._unlocked && barriers[i]._released)
			{
				float dist = (barriers[i].ball.transform.position - barriers[i].groundSwitch.transform.position).sqrMagnitude;

				if (dist <= 1.5f)
				{
					// The callback repeats every frame while the ball stays in range, until
					// _unlocked becomes true, which _FinalizeBall sets at its start. The break
					// limits it to one barrier per frame.
					if (onBallFinished != null)
						onBallFinished(i);

					break;
				}
			}
		}
	}

	void MaraCrucibleBark()
	{
		// Example with the seven entries: at _barkIndex 6 the last id plays, the index becomes 7,
		// which equals the length, so it wraps to 0.
		Script.showBark("ch6_mara", _barksSet[_barkIndex], 2, VoiceoverManager.Priority.High);
		
		_barkIndex++;

		if (_barkIndex >= _barksSet.Length)
			_barkIndex = 0;
	}


	public void FinalizeBall(int index)
	{
		Game.DoCoroutine(_FinalizeBall(index));
	}

	/// <summary>
	/// Fades the beam out over three seconds and drops the reference, so a second call does
	/// nothing.
	/// </summary>
	public void HideHealingEffect()
	{
		if (m_healingFX != null)
		{
			
			m_healingFX.FadeOut(FX.ComponentMask.All, 3.0f);
			
			m_healingFX = null;
		}
	}

	/// <summary>
	/// Spawns the healing effect at Mara's ItemA1 marker. When the effect has a simple trail, the
	/// trail is stretched from that marker to the crucible actor's body center and tracks that
	/// transform.
	/// </summary>
	public void ShowHealingEffect()
	{
		Transform originTrans = Script.actor.getActor("ch6_mara").GetBodyMarker(Actor.BodyMarker.ItemA1);

		GameObject newFXGo = FX.Spawn(healingFX, originTrans.position, Quaternion.identity );

		if (newFXGo != null)
		{
			m_healingFX = newFXGo.GetComponent<FX>();

			if (m_healingFX.simpleTrail)
			{
				m_healingFX.simpleTrail.origin = originTrans;

				Transform topTargetTrans = Script.actor.getActor("ch6_cmv_crucible").GetBodyMarker(Actor.BodyMarker.BodyCenter);

				m_healingFX.simpleTrail.target = topTargetTrans.position;
				m_healingFX.simpleTrail.TargetTransform = topTargetTrans;
				m_healingFX.simpleTrail.FadeInTrails();
				
			}
		}
	}
	

	/// <summary>
	/// Chooses the highest-index barrier not yet unlocked: one never released gets _ReleaseBall,
	/// one already released gets _UnlockBall. Returns true as soon as the coroutine is started and
	/// false once every barrier is unlocked. Example: with three barriers, index 2 unlocked and
	/// index 1 released, this starts _UnlockBall(1).
	/// </summary>
	public bool ReleaseBall()
	{
		for (int i = barriers.Length - 1; i >= 0; i--)
		{
			if (!barriers[i]._unlocked)
			{
				if (barriers[i]._released)
				{
					Game.DoCoroutine(_UnlockBall(i));
				}
				else
				{
					Game.DoCoroutine(_ReleaseBall(i));
				}

				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Picks the barrier the same way as ReleaseBall but does not look at _released.
	/// </summary>
	public void LockCurrentBall()
	{
		for (int i = barriers.Length - 1; i >= 0; i--)
		{
			if (!barriers[i]._unlocked)
			{
				Game.DoCoroutine(_LockBall(i));
				break;
			}
		}
	}

	public void TeleportMaraOnly()
	{
		Game.DoCoroutine(_TeleportMaraOnly());
	}

	/// <summary>
	/// Cutscene that moves Mara to the healer point without touching any barrier: fade out, pin and
	/// teleport, make her vulnerable with a slowed animation, then start the healing beam.
	/// </summary>
	IEnumerator _TeleportMaraOnly()
	{
		// Input, menu opening, camera shake and GUI are turned off here and on again at the end.
		// If the restoring lines did not run, the player would be left without control.
		Game.player.SetIgnoreInput(true);
		GuiMain.Instance.disableMenuOpening = true;
		Script.camera.set_shake_enabled(false);
		Script.gui.enableGui(false);
		Script.cutscene.isCutscene = true;
		
		yield return new WaitForSeconds(0.1f);

		Script.camera.cameraFollowRaw("ch6_umbra_bf_mara_healer", CameraSpeedSlow, CameraOffsetClose, 1, -45);

		FX.Spawn(teleportFX, Script.actor.getActorPosition("ch6_mara"), Quaternion.identity);
		Script.actor.fadeOut("ch6_mara", 1);

		yield return new WaitForSeconds(1);

		// Pinned at the healer point; TeleportMaraNearPlayerCo unpins her before moving her away.
		Script.actor.pinTo("ch6_mara", "ch6_umbra_bf_mara_healer", false);
		Script.actor.actorTeleport("ch6_mara", "ch6_umbra_bf_mara_healer");

		Script.actor.makeVulnerable("ch6_mara", true);
		Script.actor.getActor("ch6_mara").SetAnimatorFloat("vulnerable_speed_mult", 0.45f);

		FX.Spawn(teleportEndFX, Script.actor.getActorPosition("ch6_mara"), Quaternion.identity);
		Script.actor.fadeIn("ch6_mara", 0.5f);

		yield return new WaitForSeconds(0.1f);

		ShowHealingEffect();

		yield return new WaitForSeconds(1);
		Script.camera.cameraFollowRaw(Game.player.gameObject, CameraSpeedSlow, CameraOffset, 1, -45);
		yield return new WaitForSeconds(1.4F);

		Script.camera.cameraFollowRaw(Game.player.gameObject, CameraSpeed, CameraOffset, 1, -45);
		GuiMain.Instance.disableMenuOpening = false;
		Script.camera.set_shake_enabled(true);
		Script.cutscene.isCutscene = false;
		Script.gui.enableGui(true);
		Game.player.SetIgnoreInput(false);
	}

	IEnumerator _FinalizeBall(int index)
	{
		Game.player.SetIgnoreInput(true);
		GuiMain.Instance.disableMenuOpening = true;
		Script.camera.set_shake_enabled(false);
		Script.gui.enableGui(false);
		Script.cutscene.isCutscene = true;

		// _unlocked is set first, through copy and write-back because MaraBarrier is a struct.
		// This stops Update from raising onBallFinished again and lets AreAllBallsFinished count
		// this barrier.
		var barrier = barriers[index];
		barrier._unlocked = true;
		barriers[index] = barrier;

		// Snaps the ball onto the switch and disables its agent and pushing, so it can no longer
		// be moved.
		barriers[index].ball.transform.position = barriers[index].groundSwitch.transform.position;
		barriers[index].ball.GetComponent<NavMeshAgent>().enabled = false;
		barriers[index].ball.GetComponent<PushableObstacle>().enabled = false;
		
		yield return new WaitForSeconds(0.3f);

		FX.Spawn(ballDestFX, barriers[index].groundSwitch.transform);
		
		barriers[index].ball.GetComponent<FadeableObject>().FadeOut(1);

		yield return new WaitForSeconds(1.5f);

		barriers[index].ballObstacle.gameObject.SetActive(false);

		Script.camera.cameraFollowRaw( "ch6_cmv_crucible", CameraSpeedSlow, CameraOffsetClose, 1, -45 );

		yield return new WaitForSeconds(2f);

		// Runs only after the last barrier: CIRCLE-3 falls and its nav obstacle is disabled. The
		// fall effect comes from the current barrier's circleFallFX.
		if (AreAllBallsFinished())
		{
			var circleAnimator = Script.getHelper("CIRCLE-3").GetComponent<Animator>();
			circleAnimator.SetTrigger("fall");

			FX.Spawn(barriers[index].circleFallFX, barriers[index].circle.transform.position, Quaternion.identity);

			Script.getHelper("CIRCLE-3").GetComponentInChildren<NavMeshObstacle>().enabled = false;
		}
		
		Script.camera.set_shake_enabled(true);
		Script.camera.shake(15.0f, 1.5f);

		// Removes this barrier's shield layer and plays its destruction effect at the crucible.
		Script.fx.enableFX(false, barriers[index].shieldLayerName);

		FX.Spawn(barriers[index].shieldDestFX, Script.actor.getActorPosition("ch6_cmv_crucible"), Quaternion.identity);

		if ( barriers[index]._currentCircleActiveFX != null )
		{
			barriers[index]._currentCircleActiveFX.FadeOut(FX.ComponentMask.All, 3.0f);
			barriers[index]._currentCircleActiveFX = null;
		}


		barriers[index].ball.gameObject.SetActive(false);

		yield return new WaitForSeconds(2f);
		
		Script.camera.set_shake_enabled(false);

		// While barriers remain, Mara leaves the healer point and reappears near the player.
		if (!AreAllBallsFinished())
		{
			yield return new WaitForSeconds(0.5f);

			TeleportMaraNearPlayer();

			yield return new WaitForSeconds(0.2f);
		}

		Script.camera.cameraFollowRaw( Game.player.gameObject, CameraSpeedSlow, CameraOffset, 1, -45 );

		yield return new WaitForSeconds(1f);

		Script.camera.cameraFollowRaw( Game.player.gameObject, CameraSpeed, CameraOffset, 1, -45  );

		// The obstacle hidden earlier in this routine is shown again after the ball object itself
		// has been deactivated.
		barriers[index].ballObstacle.gameObject.SetActive(true);

		GuiMain.Instance.disableMenuOpening = false;
		Script.camera.set_shake_enabled(true);
		Script.cutscene.isCutscene = false;
		Script.gui.enableGui(true);
		Game.player.SetIgnoreInput(false);
		
		// When all barriers are done, quest main6_8 is raised to 7 if it is lower. Otherwise it is
		// set to 3 with no guard and no message, whatever its current value.
		if (AreAllBallsFinished())
		{
			if (Script.quest.getQuestState( "main6_8" ) < 7)
				Script.quest.setQuestState("main6_8", 7);
			
		} else {
			
			Script.quest.setQuestStateNoMessage("main6_8", 3);
		}
	}

	IEnumerator _LockBall(int index)
	{
		Game.player.SetIgnoreInput(true);
		GuiMain.Instance.disableMenuOpening = true;
		Script.camera.set_shake_enabled(false);
		Script.gui.enableGui(false);
		Script.cutscene.isCutscene = true;

		// Stops the ball where it is before the shell closes over it. _released stays true, so the
		// next ReleaseBall for this barrier goes to _UnlockBall.
		barriers[index].ball.GetComponent<NavMeshAgent>().enabled = false;
		barriers[index].ball.GetComponent<PushableObstacle>().enabled = false;

		Script.actor.triggerCooldown("ch6_mara", "mara_teleport");

		yield return new WaitForSeconds(0.3f);
		barriers[index].ballShell.gameObject.SetActive(true);
		barriers[index].ballShell.SetTrigger("close");
		FX.Spawn(ballLockFX, barriers[index].ball.transform.position, Quaternion.identity);

		yield return new WaitForSeconds(2.3f);

		// Mara becomes hostile, targettable and no longer vulnerable, then is brought next to the
		// player, which reverses the state set at the healer point.
		Script.actor.makeHostile("ch6_mara", true);
		Script.actor.makeTargettable("ch6_mara", true);
		Script.actor.makeVulnerable("ch6_mara", false);
		TeleportMaraNearPlayer();
		FX.Spawn(teleportEndFX, Script.actor.getActorPosition("ch6_mara"), Quaternion.identity);
		
		yield return new WaitForSeconds(0.3f);

		Script.camera.cameraFollowRaw( Game.player.gameObject, CameraSpeed, CameraOffset, 1, -45  );
		yield return new WaitForSeconds(0.3f);

		barriers[index].ballObstacle.gameObject.SetActive(true);

		GuiMain.Instance.disableMenuOpening = false;
		Script.camera.set_shake_enabled(true);
		Script.cutscene.isCutscene = false;
		Script.gui.enableGui(true);
		Game.player.SetIgnoreInput(false);
	}

	IEnumerator _UnlockBall(int index)
	{
		Game.player.SetIgnoreInput(true);
		GuiMain.Instance.disableMenuOpening = true;
		Script.camera.set_shake_enabled(false);
		Script.cutscene.isCutscene = true;

		// The first of _ReleaseBall or _UnlockBall to run points the camera at Mara, shows bark
		// 15288 and summons demons before hiding the GUI; later runs only wait and hide it.
		if (_demonsBark)
		{
			yield return new WaitForSeconds(0.5f);

			Script.gui.enableGui(false);

			yield return new WaitForSeconds(1f);
		}
		else
		{
			_demonsBark = true;

			Script.camera.cameraFollowRaw("ch6_mara", CameraSpeedSlow, CameraOffset, 1f, -45f);

			yield return new WaitForSeconds(0.5f);

			Script.showBark("ch6_mara", 15288, 2, VoiceoverManager.Priority.High);

			yield return new WaitForSeconds(2f);

			// Unlike _ReleaseBall, summons without checking the demon count.
			SummonDemonsCrucible();

			yield return new WaitForSeconds(1f);

			Script.gui.enableGui(false);
		}

		yield return new WaitForSeconds(0.1f);

		Script.camera.cameraFollowRaw("ch6_umbra_bf_mara_healer", CameraSpeedSlow, CameraOffsetClose, 1f, -45);

		FX.Spawn(teleportFX, Script.actor.getActorPosition("ch6_mara"), Quaternion.identity);
		Script.actor.fadeOut("ch6_mara", 1f);

		yield return new WaitForSeconds(1f);

		Script.actor.pinTo("ch6_mara", "ch6_umbra_bf_mara_healer", false);
		Script.actor.actorTeleport("ch6_mara", "ch6_umbra_bf_mara_healer");

		Script.actor.makeVulnerable("ch6_mara", true);
		Script.actor.getActor("ch6_mara").SetAnimatorFloat("vulnerable_speed_mult", 0.45f);

		FX.Spawn(teleportEndFX, Script.actor.getActorPosition("ch6_mara"), Quaternion.identity);
		Script.actor.fadeIn("ch6_mara", 0.5f);

		yield return new WaitForSeconds(0.2f);

		ShowHealingEffect();

		// Opens the ball shell that _LockBall closed.
		barriers[index].ballShell.SetTrigger("open");
		FX.Spawn(ballReleaseFX, barriers[index].ball.transform.position, Quaternion.identity);

		yield return new WaitForSeconds(1f);

		Script.camera.cameraFollowRaw(Game.player.gameObject, CameraSpeedSlow, CameraOffset, 1f, -45f);

		yield return new WaitForSeconds(1.3f);

		Script.camera.cameraFollowRaw(Game.player.gameObject, CameraSpeed, CameraOffset, 1f, -45f);

		Script.camera.set_shake_enabled(true);
		Script.cutscene.isCutscene = false;
		Script.gui.enableGui(true);
		GuiMain.Instance.disableMenuOpening = false;
		Game.player.SetIgnoreInput(false);

		// Shell and obstacle are hidden after control returns, and the ball becomes movable 0.3
		// seconds later.
		barriers[index].ballShell.gameObject.SetActive(false);
		barriers[index].ballObstacle.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.3f);

		barriers[index].ball.GetComponent<NavMeshAgent>().enabled = true;
		barriers[index].ball.GetComponent<PushableObstacle>().enabled = true;

		MaraCrucibleBark();
	}

	/// <summary>
	/// True only when every barrier is unlocked; an empty array also gives true.
	/// </summary>
	public bool AreAllBallsFinished()
	{
		int count = barriers.Length;

		for (int i = count - 1; i >= 0; i--)
		{
			if (!barriers[i]._unlocked)
				return false;
		}

		return true;
	}

	IEnumerator _ReleaseBall(int index)
	{
		Game.player.SetIgnoreInput(true);
		GuiMain.Instance.disableMenuOpening = true;
		Script.camera.set_shake_enabled(false);
		Script.cutscene.isCutscene = true;

		if (_demonsBark)
		{
			yield return new WaitForSeconds(0.5f);

			Script.gui.enableGui(false);
			yield return new WaitForSeconds(1f);
		} else {
			_demonsBark = true;

			Script.camera.cameraFollowRaw( "ch6_mara", CameraSpeedSlow, CameraOffset, 1, -45 );
			yield return new WaitForSeconds(0.5f);

			Script.showBark("ch6_mara", 15288, 2, VoiceoverManager.Priority.High);
			yield return new WaitForSeconds(2f);
			
			// Summons only while _spawnedDemonz holds fewer than six entries.
			if (_spawnedDemonz.Count < 6)
				SummonDemonsCrucible();
			
			yield return new WaitForSeconds(1f);

			Script.gui.enableGui(false);
		}

		yield return new WaitForSeconds(0.1f);
		
		Script.camera.cameraFollowRaw( "ch6_umbra_bf_mara_healer", CameraSpeedSlow, CameraOffsetClose, 1, -45 );

		FX.Spawn(teleportFX, Script.actor.getActorPosition("ch6_mara"), Quaternion.identity);
		Script.actor.fadeOut("ch6_mara", 1f);

		yield return new WaitForSeconds(1);

		Script.actor.pinTo("ch6_mara", "ch6_umbra_bf_mara_healer", false);
		Script.actor.actorTeleport("ch6_mara", "ch6_umbra_bf_mara_healer");
		
		Script.actor.makeVulnerable("ch6_mara", true);
		Script.actor.getActor("ch6_mara").SetAnimatorFloat("vulnerable_speed_mult", 0.45f);

		FX.Spawn(teleportEndFX, Script.actor.getActorPosition("ch6_mara"), Quaternion.identity);
		Script.actor.fadeIn("ch6_mara", 0.5f);

		yield return new WaitForSeconds(0.2f);

		ShowHealingEffect();

		yield return new WaitForSeconds(1f);
		Script.camera.cameraFollowRaw(Game.player.gameObject, CameraSpeedSlow, CameraOffset, 1, -45);

		yield return new WaitForSeconds(1f);

		// _released is set through copy and write-back; from then on Update measures this ball's
		// distance to its switch. The copy bar is used below only for object references, which the
		// copy shares with the array element.
		var bar = barriers[index];
		bar._released = true;
		barriers[index] = bar;
		
		yield return new WaitForSeconds(0.3f);

		Script.camera.cameraFollowRaw(Game.player.gameObject, CameraSpeed, CameraOffset, 1, -45);
		Script.cutscene.isCutscene = false;
		Script.gui.enableGui(true);
		Script.camera.set_shake_enabled(true);
		GuiMain.Instance.disableMenuOpening = false;
		Game.player.SetIgnoreInput(false);
		
		// Control is returned before the shell opens, so the opening plays during gameplay.
		bar.shell.SetTrigger("open");
		FX.Spawn(ballReleaseFX, barriers[index].ball.transform.position, Quaternion.identity);

		yield return new WaitForSeconds(1f);

		// The shell's NavMeshObstacle is disabled one second after opening, which clears the
		// ball's way out.
		bar.shellObstacle.enabled = false;

		// Quest state per index, each raised only if lower: index 2 gives 4 (with a message),
		// index 1 gives 5, index 0 gives 6. This matches the high-to-low release order; any other
		// index leaves the state unchanged.
		if (index == 0)
		{
			if (Script.quest.getQuestState( "main6_8" ) < 6)
				Script.quest.setQuestStateNoMessage("main6_8", 6);
		}
		else if (index == 1)
		{
			if (Script.quest.getQuestState( "main6_8" ) < 5)
				Script.quest.setQuestStateNoMessage("main6_8", 5);
		}
		else if (index == 2)
		{
			if (Script.quest.getQuestState( "main6_8" ) < 4)
				Script.quest.setQuestState("main6_8", 4);
		}

		

		yield return new WaitForSeconds(0.1f);
		
		// Stored on the array element so _FinalizeBall or _MutationPhase can fade it later.
		barriers[index]._currentCircleActiveFX = FX.Spawn(circleActiveFX, bar.groundSwitch.transform.position, Quaternion.identity).GetComponent<FX>();
		barriers[index].ballObstacle.gameObject.SetActive(false);
		bar.ball.GetComponent<NavMeshAgent>().enabled = true;
		bar.ball.GetComponent<PushableObstacle>().enabled = true;
		MaraCrucibleBark();
	}


	/// <summary>
	/// Returns the instance set in Awake. When there is none, it takes the component from the
	/// bossfight helper, and stays null if that lookup finds nothing.
	/// </summary>
	public static ch6_mara_bossfight Instance
	{
		get
		{
			if (s_Instance == null)
			{
				Helper helper = Script.getHelper("bossfight");

				if (helper != null)
					s_Instance = helper.GetComponent<ch6_mara_bossfight>();
			}
			return s_Instance;
		}
	}

	/// <summary>
	/// Picks a navmesh point from the player position with arguments 2 and 8. The point is fixed at
	/// call time, although the move happens half a second later.
	/// </summary>
	void TeleportMaraNearPlayer()
	{
		Vector3 playerPosition = Game.player.transform.position;
		Vector3 teleportPosition = UnityUtils.GetPointOnNavMeshOrEdge(playerPosition, 2, 8);

		Game.DoCoroutine(TeleportMaraNearPlayerCo(teleportPosition));
	}

	IEnumerator TeleportMaraNearPlayerCo(Vector3 teleportPosition)
	{
		FX.Spawn(teleportFX, Script.actor.getActorPosition("ch6_mara"), Quaternion.identity);
		Script.actor.fadeOut("ch6_mara", 0.5f);

		yield return new WaitForSeconds(0.5f);
		
		// Removes the healer-point pin; the fade-in starts before the teleport.
		Script.actor.unpin("ch6_mara");
		Script.actor.fadeIn("ch6_mara", 0.5f);
		Script.actor.actorTeleport(Script.actor.getActor("ch6_mara"), teleportPosition);
		
		FX.Spawn(teleportFX, Script.actor.getActorPosition("ch6_mara"), Quaternion.identity);
		
	}

	/// <summary>
	/// Phase 1 spawns a melee and a ranged devourer; any other Phase spawns two mercurial demons
	/// and a demonthrall. Each spawn after the first is placed from the previous spawn's position,
	/// so the group spreads in a chain near Mara. Every spawn exists in both worlds, chases up to
	/// 50, ignores occlusion, follows, and is registered.
	/// </summary>
	public void SummonDemons()
	{
		if (Phase == 1)
		{
			var pos = UnityUtils.GetPointOnNavMeshOrEdge(Script.actor.getActorPosition("ch6_mara"), 2, 4);
			var ai = Script.actor.spawner.spawn("devourer_enemy_melee_spawner", "devourer_melee", pos, Vector3.down) as AIController;
			ai.switcherType = WorldType.BOTH;
			ai.FadeIn();
			ai.chaseDistance = 50;
			ai.chaseFollowRadius = 50;
			ai.ignoreOcclusion = true;
			ai.SetAIType(AIController.AIType.Following);
			RegisterDemon(ai);

			Script.fx.spawnFXOnActor("fx_devourer_summon_spawner", ai, true);

			{
				pos = UnityUtils.GetPointOnNavMeshOrEdge(pos, 2, 4);
				ai = Script.actor.spawner.spawn("devourer_enemy_ranged_spawner", "devourer_ranged", pos, Vector3.down) as AIController;
				ai.switcherType = WorldType.BOTH;
				ai.FadeIn();
				ai.chaseDistance = 50;
				ai.chaseFollowRadius = 50;
				ai.ignoreOcclusion = true;
				ai.SetAIType(AIController.AIType.Following);
				RegisterDemon(ai);

				Script.fx.spawnFXOnActor("fx_devourer_summon_spawner", ai, true);
			}
		}
		else
		{
			var pos = UnityUtils.GetPointOnNavMeshOrEdge(Script.actor.getActorPosition("ch6_mara"), 2, 4);
			var ai = Script.actor.spawner.spawn("mercurial_demon_spawner", "mercurial", pos, Vector3.down) as AIController;
			ai.switcherType = WorldType.BOTH;
			ai.FadeIn();
			ai.chaseDistance = 50;
			ai.chaseFollowRadius = 50;
			ai.ignoreOcclusion = true;
			ai.SetAIType(AIController.AIType.Following);
			RegisterDemon(ai);
			Script.fx.spawnFXOnActor("fx_devourer_summon_spawner", ai, true);

			{
				pos = UnityUtils.GetPointOnNavMeshOrEdge(pos, 2, 4);
				ai = Script.actor.spawner.spawn("mercurial_demon_spawner", "mercurial", pos, Vector3.down) as AIController;
				ai.switcherType = WorldType.BOTH;
				ai.FadeIn();
				ai.chaseDistance = 50;
				ai.chaseFollowRadius = 50;
				ai.ignoreOcclusion = true;
				ai.SetAIType(AIController.AIType.Following);
				RegisterDemon(ai);

				Script.fx.spawnFXOnActor("fx_devourer_summon_spawner", ai, true);
			}

			{
				pos = UnityUtils.GetPointOnNavMeshOrEdge(pos, 2, 4);
				ai = Script.actor.spawner.spawn("demonthrall_spawner", "demonthrall", pos, Vector3.down) as AIController;
				ai.switcherType = WorldType.BOTH;
				ai.FadeIn();
				ai.chaseDistance = 50;
				ai.chaseFollowRadius = 50;
				ai.ignoreOcclusion = true;
				ai.SetAIType(AIController.AIType.Following);
				RegisterDemon(ai);

				Script.fx.spawnFXOnActor("fx_devourer_summon_spawner", ai, true);
			}
		}
	}

	/// <summary>
	/// Spawns two demonthralls with the same settings as SummonDemons but without calling
	/// SetAIType.
	/// </summary>
	public void SummonDemonsCrucible()
	{
		var pos = UnityUtils.GetPointOnNavMeshOrEdge(Script.actor.getActorPosition("ch6_mara"), 2, 4);
		var ai = Script.actor.spawner.spawn("demonthrall_spawner", "demonthrall", pos, Vector3.down) as AIController;
		ai.switcherType = WorldType.BOTH;
		ai.FadeIn();
		ai.chaseDistance = 50;
		ai.chaseFollowRadius = 50;
		ai.ignoreOcclusion = true;

		RegisterDemon(ai);

		Script.fx.spawnFXOnActor("fx_devourer_summon_spawner", ai, true);

		{
			pos = UnityUtils.GetPointOnNavMeshOrEdge(pos, 2, 4);
			ai = Script.actor.spawner.spawn("demonthrall_spawner", "demonthrall", pos, Vector3.down) as AIController;
			ai.switcherType = WorldType.BOTH;
			ai.FadeIn();
			ai.chaseDistance = 50;
			ai.chaseFollowRadius = 50;
			ai.ignoreOcclusion = true;

			RegisterDemon(ai);

			Script.fx.spawnFXOnActor("fx_devourer_summon_spawner", ai, true);
		}
	}

	/// <summary>
	/// Phase is set before the coroutine starts, so SummonDemons uses the non-Phase-1 mix from the
	/// moment of this call.
	/// </summary>
	public void MutationPhase()
	{
		Phase = 2;
		Game.DoCoroutine(_MutationPhase());
	}

	IEnumerator _MutationPhase()
	{
		Game.player.SetIgnoreInput(true);
		GuiMain.Instance.disableMenuOpening = true;
		Script.camera.set_shake_enabled(false);
		Script.gui.enableGui(false);
		Script.cutscene.isCutscene = true;

		yield return new WaitForSeconds(0.1f);

		Script.camera.cameraFollowRaw("ch6_cmv_crucible", CameraSpeedSlow, CameraOffsetClose, 1f, -45f);
		yield return new WaitForSeconds(1.5f);
		
		FX.Spawn(crucibleCorruptFX, crucible.transform.position, Quaternion.identity);
		yield return new WaitForSeconds(0.5f);

		// Unity's bool conversion skips the material swap when crucibleCrown is unassigned.
		if (crucibleCrown)
			crucibleCrown.GetComponent<MeshRenderer>().material = crucibleCrownMaterial;

		// Life is set before UpdateLevelOfDestroy so the refresh sees the value 10.
		ObjectController co = crucible.GetComponent<ObjectController>();
		co.life = 10;
		co.UpdateLevelOfDestroy();

		Script.camera.set_shake_enabled(true);
		Script.camera.shake(15f, 1.5f);
		
		yield return new WaitForSeconds(1.5f);

		Script.camera.set_shake_enabled(false);


		// Applies to all barriers, finished or not: circle effects fade, shells open and ball
		// obstacles are hidden. The balls themselves are hidden a second later.
		for (int i = 0; i < barriers.Length; i++)
		{
			if ( barriers[i]._currentCircleActiveFX != null )
			{
				barriers[i]._currentCircleActiveFX.FadeOut(FX.ComponentMask.All, 3.0f);
				barriers[i]._currentCircleActiveFX = null;
			}

			barriers[i].shell.SetTrigger("open");
			barriers[i].ballObstacle.gameObject.SetActive(false);
		}

		HideHealingEffect();

		Script.camera.cameraFollowRaw("ch6_mara", CameraSpeedSlow, CameraOffset, 1f, -45f);

		yield return new WaitForSeconds(1f);
		
		for (int i = 0; i < barriers.Length; i++)
		{
			barriers[i].ball.gameObject.SetActive(false);
		}

		FX.Spawn(transformFX, Script.actor.getActorPosition("ch6_mara"), Quaternion.identity);
		Script.actor.fadeOut("ch6_mara", 0.5f);
		
		yield return new WaitForSeconds(0.5f);
		
		// Mara is fetched before she is disabled, so her facing can be copied to the demonic
		// actor, which then takes her position.
		AIController mara = Script.actor.getActor("ch6_mara") as AIController;

		Script.actor.makeTargettable(mara, false);
		Script.actor.makeHostile(mara, false);

		Script.actor.enableActor(false, "ch6_mara");
		Script.actor.enableActor(true, "mara_demonic");

		AIController demon = Script.actor.getActor("mara_demonic") as AIController;
		demon.Face2DInstantly(mara.transform.forward);

		Script.actor.fadeIn("mara_demonic", 1.5f);
		Script.actor.setActorMinimumHealthPercentage("mara_demonic", 0);
		Script.actor.actorTeleport(Script.actor.getActor("mara_demonic"), Script.actor.getActor("ch6_mara").transform.position);

		yield return new WaitForSeconds(3);

		Script.camera.cameraFollowRaw( Game.player.gameObject, CameraSpeedSlow, CameraOffset, 1f, -45f );

		yield return new WaitForSeconds(1f);

		Script.camera.cameraFollowRaw(Game.player.gameObject, CameraSpeed, CameraOffset, 1f, -45f);


		GuiMain.Instance.disableMenuOpening = false;
		Script.camera.set_shake_enabled(true);
		Script.cutscene.isCutscene = false;
		Script.gui.enableGui(true);
		Game.player.SetIgnoreInput(false);

		// Quest main6_8 is raised to 8 if lower, then one special_moonchalice is removed if the
		// player has it.
		if (Script.quest.getQuestState( "main6_8" ) < 8)
			Script.quest.setQuestState("main6_8", 8);

		if (ScriptShadows.has_item("special_moonchalice"))
			ScriptShadows.remove_item("special_moonchalice", 1);

		yield return new WaitForSeconds(1);

		Script.showBark("mara_demonic", 15286, 2f, VoiceoverManager.Priority.High);
		
	}

	public void KillSpawns()
	{
		foreach (var ai in _spawnedDemonz)
		{
			if (ai == null)
				continue;
			
			// Unsubscribing first means a death callback raised by kill cannot reach _OnSpawnDeath
			// and remove entries from _spawnedDemonz while this foreach enumerates it. The list is
			// cleared after the loop.
			ai.onDeathDelegateSource -= this._OnSpawnDeath;

			if ( !ai.isDead )
				Script.actor.kill(ai);
		}
		_spawnedDemonz.Clear();
	}

	/// <summary>
	/// Enemies summoned by this fight; entries drop out as they die, and KillSpawns clears them
	/// all.
	/// </summary>
	List<Actor> _spawnedDemonz = new List<Actor>();

	private void _OnSpawnDeath(Actor source)
	{
		source.onDeathDelegateSource -= this._OnSpawnDeath;

		if (_spawnedDemonz.Contains(source))
			_spawnedDemonz.Remove(source);
	}

	public void RegisterDemon(Actor a)
	{
		// Removing the handler before adding it keeps a single subscription when the same actor is
		// registered twice, and Contains keeps duplicates out of the list.
		a.onDeathDelegateSource -= this._OnSpawnDeath;
		a.onDeathDelegateSource += this._OnSpawnDeath;
		
		if (!_spawnedDemonz.Contains(a))
			_spawnedDemonz.Add(a);
	}

	/// <summary>
	/// Number of summoned enemies not yet removed by their death callback or by KillSpawns;
	/// _ReleaseBall reads the same list count to cap summons at six.
	/// </summary>
	public int DemonCount()
	{
		if (_spawnedDemonz == null)
			return 0;

		return _spawnedDemonz.Count;
	}
}
