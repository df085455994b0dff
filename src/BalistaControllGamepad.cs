/*
 * Lets the player steer and fire a ballista while interacting with it. OnInteract toggles the
 * interacting state and takes over player input. Each Update then turns A/D keys, or the
 * left-stick angle change since the last LateUpdate, into a per-frame turn speed. That speed goes
 * to BallistaRoot.RotateBy, which also drives the wheel and a fading turn effect. Shots go through
 * the ballista's own ObjectController under a cooldown, while cancel input or an open menu ends
 * the session through StopInteracting.
 */
using System.Collections;
using InControl;
using UnityEngine;

public class BalistaControllGamepad : ObjectScript
{
	public float speed = 0.5f;

	public float minSpeed = 0.1f;

	public float maxSpeed = 0.7f;

	public float fireTimeout = 1.5f;

	public BallistaRoot balista;

	public Transform wheel;

	public GameObject aiming_plane;

	public FX ballistaTurnFx;

	public bool cameraPinOnInteract;

	[ShowWhen("cameraPinOnInteract", ShowWhenAttribute.Condition.Equals, true)]
	public string cameraHelper;

	[ShowWhen("cameraPinOnInteract", ShowWhenAttribute.Condition.Equals, true)]
	public bool cameraPinRPC = true;

	[ShowWhen("cameraPinOnInteract", ShowWhenAttribute.Condition.Equals, true)]
	public float cameraSmooth = 1f;

	[ShowWhen("cameraPinOnInteract", ShowWhenAttribute.Condition.Equals, true)]
	public float cameraRotationSpeed = 1f;

	[ShowWhen("cameraPinOnInteract", ShowWhenAttribute.Condition.Equals, true)]
	public float cameraFollowFactor = 1f;

	[ShowWhen("cameraPinOnInteract", ShowWhenAttribute.Condition.Equals, true)]
	public float cameraDragFactor = 1f;

	public float showGuiDelay = 0.3f;

	private bool interacting;

	private float m_lastValue;

	private float m_newValue;

	private ObjectController m_obj;

	private float delta;

	private float m_speedOffset = 0.01f;

	private float m_tempSpeed = 0.1f;

	private float m_fireTimer;

	private bool m_paused;

	private const float m_deltaMin = 5f;

	private const float m_deltaAvg = 12.5f;

	private const float m_deltaMax = 20f;

	private FX m_ballistaTurnFx;

	public override void Awake()
	{
		base.Awake();
		m_obj = GetComponent<ObjectController>();
		// Slope of the linear speed ramp over the 15-degree span between |delta| 5 and 20; with
		// the defaults, (0.7 - 0.1) / 15 = 0.04 per degree.
		m_speedOffset = (maxSpeed - minSpeed) / 15f;
	}

	public void Update()
	{
		if (interacting && !m_paused)
		{
			if (m_fireTimer > 0f)
			{
				m_fireTimer -= Time.deltaTime;
			}
			// Fires only after the cooldown set by Fire has run out; if it has not, the cancel
			// checks below still run in the same frame.
			if ((VInput.Button1.WasPressed || Input.GetMouseButtonDown(0)) && m_fireTimer <= 0f)
			{
				Fire();
			}
			else if (VInput.Button2.WasPressed || Input.GetMouseButtonDown(1) || GuiMain.Instance.menuEnabled || GuiMain.Instance.inventoryEnabled)
			{
				StopInteracting();
				return;
			}
			switch (VInput.lastActiveDevice)
			{
			case VInput.InputDevice.KeyboardMouse:
				if (Input.GetKey(KeyCode.A))
				{
					delta = 0f - 12.5f;
				}
				else if (Input.GetKey(KeyCode.D))
				{
					delta = 12.5f;
				}
				else
				{
					delta = 0f;
				}
				break;
			default:
				// The stick's current angle is compared with the angle LateUpdate stored in the
				// previous frame, so the turn follows how the stick moved between frames.
				m_newValue = Utility.VectorToAngle(new Vector2(VInput.Move.X, VInput.Move.Y));
				UpdateDelta(m_newValue, m_lastValue);
				break;
			}
			Game.player.SetTarget(m_obj, false);
			if (delta == 0f)
			{
				m_tempSpeed = 0f;
			}
			else if (Mathf.Abs(delta) >= 20f)
			{
				m_tempSpeed = maxSpeed;
			}
			else if (Mathf.Abs(delta) <= 5f)
			{
				m_tempSpeed = minSpeed;
			}
			else
			{
				// Example: |delta| 12.5, as from a held A or D key, gives 0.1 + 7.5 * 0.04 = 0.4
				// degrees per frame with the default settings.
				m_tempSpeed = minSpeed + (Mathf.Abs(delta) - 5f) * m_speedOffset;
			}
			if (m_ballistaTurnFx == null)
			{
				// On the first active frame the effect is only spawned, with its child
				// AudioSources set to play on awake; fading starts on later frames.
				m_ballistaTurnFx = FX.Spawn(ballistaTurnFx, balista.transform, false, true).GetComponent<FX>();
				foreach (Transform item in m_ballistaTurnFx.transform)
				{
					if (item.GetComponent<AudioSource>() != null)
					{
						item.GetComponent<AudioSource>().playOnAwake = true;
					}
				}
			}
			else if (delta != 0f && !m_ballistaTurnFx.IsFadedIn())
			{
				m_ballistaTurnFx.FadeIn();
			}
			else if (delta == 0f && !m_ballistaTurnFx.IsFadedOut())
			{
				m_ballistaTurnFx.FadeOut(FX.ComponentMask.All, 3f);
			}
			if (delta > 0f)
			{
				// The wheel turns ten times the step, and only when RotateBy accepted the step.
				if (balista.RotateBy(m_tempSpeed))
				{
					wheel.Rotate(Vector3.up, m_tempSpeed * 10f);
				}
			}
			else if (delta < 0f)
			{
				if (balista.RotateBy(0f - m_tempSpeed))
				{
					wheel.Rotate(Vector3.up, m_tempSpeed * -10f);
				}
			}
			else if (delta == 0f)
			{
				return;
			}
		}
		if (m_paused && m_ballistaTurnFx && !m_ballistaTurnFx.IsFadedOut())
		{
			m_ballistaTurnFx.FadeOut(FX.ComponentMask.All, 3f);
		}
	}

	public void LateUpdate()
	{
		if (interacting)
		{
			m_lastValue = VInput.Move.Angle;
			if (aiming_plane != null)
			{
				aiming_plane.SetActive(true);
			}
		}
		else if (aiming_plane != null)
		{
			aiming_plane.SetActive(false);
		}
	}

	public void Fire()
	{
		m_fireTimer = fireTimeout;
		if (balista)
		{
			// The controller is made interactable just for this OnInteract call and switched off
			// again right after.
			ObjectController component = balista.GetComponent<ObjectController>();
			Script.obj.makeInteractable(component, true);
			component.OnInteract(Game.player);
			Script.obj.makeInteractable(component, false);
		}
	}

	public virtual void StopInteracting()
	{
		// Time.timeScale is captured on entry and written back near the end, so the calls in
		// between cannot leave it changed.
		float timeScale = Time.timeScale;
		if (!GuiMain.Instance.inventoryEnabled && !GuiMain.Instance.menuEnabled)
		{
			Game.player.SetIgnoreInput(false);
		}
		interacting = false;
		m_paused = false;
		if (cameraPinOnInteract)
		{
			Script.camera.cameraFollowPlayerInstantly();
		}
		InfobarController.Instance.HideRotationButton();
		if (m_ballistaTurnFx)
		{
			m_ballistaTurnFx.RemoveFromScene(true, true);
			m_ballistaTurnFx = null;
		}
		Time.timeScale = timeScale;
		VInput.ResetInput();
	}

	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		interacting = !interacting;
		m_paused = false;
		if (interacting)
		{
			Game.player.SetIgnoreInput(true);
			CameraPin();
			Game.DoCoroutine(ShowRotationButton(m_object));
		}
		else
		{
			Game.player.SetIgnoreInput(false);
			InfobarController.Instance.HideRotationButton();
			if (cameraPinOnInteract)
			{
				Script.camera.cameraFollowPlayerInstantly();
			}
		}
	}

	public void CameraPin()
	{
		if (cameraPinOnInteract)
		{
			Script.camera.cameraPin(cameraHelper, cameraSmooth, cameraRotationSpeed, cameraFollowFactor, cameraDragFactor);
		}
	}

	public void SetPaused(bool value)
	{
		bool paused = m_paused;
		m_paused = value;
		// The button is shown again only on a change from paused to running while interacting, and
		// hidden only on a change to paused; repeating the same value changes neither.
		if (!m_paused && paused != m_paused && interacting)
		{
			Game.DoCoroutine(ShowRotationButton(m_object));
		}
		else if (m_paused && paused != m_paused)
		{
			InfobarController.Instance.HideRotationButton();
		}
		if (interacting)
		{
			Game.player.SetIgnoreInput(true);
		}
	}

	private void UpdateDelta(float newValue, float previousValue)
	{
		// Wraps the raw difference into -180..180 so that crossing the 0/360 seam does not read as
		// a near-full turn. For example, new 10 and previous 350 give -340, corrected to 20, which
		// maps to maxSpeed.
		delta = newValue - previousValue;
		if (delta > 0f)
		{
			if (delta > 180f)
			{
				delta -= 360f;
			}
		}
		else if (delta < 0f && delta < -180f)
		{
			delta = 360f + delta;
		}
	}

	private IEnumerator ShowRotationButton(Actor actor)
	{
		yield return new WaitForSeconds(showGuiDelay);
		// Checked again after the delay because the interaction may have ended while waiting.
		if (interacting)
		{
			InfobarController.Instance.ShowRotationButton(actor, GamepadButton.ButtonType.LSr, -1, GamepadButton.ButtonType.A, 8296, GamepadButton.ButtonType.B, 8297);
		}
	}
}
