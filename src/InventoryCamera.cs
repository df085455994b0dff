/*
 * Drives a separate camera that shows the player on the inventory, stats, talents and skill-tree
 * screens. While one of those is open it orbits the player by mouse drag or gamepad stick and
 * zooms along its forward axis; otherwise it returns to its starting pose. InitializeLight gathers
 * the inventory lights and the live scene lights and enables the camera. Around each render of
 * this camera, OnPreCull swaps the scene lights, player lights and overlay for the inventory
 * lighting, and OnPostRender restores them.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("LorvoZa/Game/Inventory Camera")]
[RequireComponent(typeof(Camera))]
public class InventoryCamera : MonoBehaviour
{
	public float rotationSpeed = 1f;

	public float zoomSpeed = 1f;

	public float maxZoom;

	public Light[] inventoryLights;

	public ReflectionProbe reflectionInventory;

	/// <summary>
	/// Scene lights gathered by InitializeLight; they are switched off only while this camera
	/// renders.
	/// </summary>
	protected List<Light> m_sceneLights = new List<Light>();

	protected List<Light> m_inventoryLights = new List<Light>();

	protected Camera m_camera;

	protected Quaternion m_startingRotation;

	protected Vector3 m_startingPosition;

	protected Vector3 m_referencePosition;

	protected float m_currentZoom;

	protected float m_cursorMovementValue;

	/// <summary>
	/// 0 means no drag sample yet, so the next held frame starts from the current mouse x.
	/// </summary>
	protected float m_mouseOldPosition;

	protected float m_prevOverlayIntensity;

	protected bool m_cursorInUse;

	private bool m_wasMouseClick;

	private void Awake()
	{
		m_startingRotation = base.transform.localRotation;
		m_startingPosition = base.transform.localPosition;
		m_referencePosition = base.transform.position;
		m_inventoryLights.Clear();
		Light[] lights = inventoryLights;
		foreach (Light light in lights)
		{
			light.enabled = false;
		}
		if (reflectionInventory != null)
		{
			reflectionInventory.enabled = false;
		}
		m_camera = base.gameObject.GetComponent<Camera>();
		// Drops the "tesselation" layer from what this camera draws.
		m_camera.cullingMask &= ~(1 << LayerMask.NameToLayer("tesselation"));
		m_camera.enabled = false;
	}

	private void OnEnable()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (MessageBox.visible)
		{
			return;
		}
		// A disabled camera forgets the gathered scene lights, so InitializeLight must gather them
		// again.
		if (m_sceneLights != null && m_camera != null && !m_camera.enabled)
		{
			m_sceneLights.Clear();
		}
		if (m_camera && Game.Instance && !(Game.player == null))
		{
			if (m_camera.isActiveAndEnabled && GuiMain.Instance && (GuiMain.Instance.inventory.open || GuiMain.Instance.statsEnabled || GuiMain.Instance.talentsEnabled || GuiMain.Instance.skillTreeEnabled))
			{
				// A drag starts only when the press begins over an inventory control.
				if (VInput.MouseLeftPress() && GuiMain.Instance.inventory.cursorOverControl)
				{
					m_wasMouseClick = true;
				}
				if (VInput.MouseLeftHold() && m_wasMouseClick)
				{
					if (GuiMain.Instance.inventory.cursorOverControl || GuiMain.Instance.inventory.cursorInUse)
					{
						GuiMain.Instance.inventory.cursorInUse = true;
						if (m_mouseOldPosition == 0f)
						{
							m_mouseOldPosition = Input.mousePosition.x;
						}
						// Degrees per frame = -0.1 × horizontal mouse delta × rotationSpeed:
						// moving 20 pixels right gives (old - new) = -20, then × -0.1 = 2.
						m_cursorMovementValue = (m_mouseOldPosition - Input.mousePosition.x) * -0.1f;
						m_mouseOldPosition = Input.mousePosition.x;
					}
				}
				else
				{
					m_wasMouseClick = false;
					m_cursorMovementValue = 0f;
					m_mouseOldPosition = 0f;
					GuiMain.Instance.inventory.cursorInUse = false;
				}
				Vector3 position = Game.player.transform.position;
				// Orbit pivot uses the player's x and z with the height of the body center marker.
				position.y = Game.player.GetBodyMarker(Actor.BodyMarker.BodyCenter).transform.position.y;
				float stickRotation = VInput.InventoryRotation.Value;
				// Stick input below 0.25 is treated as zero.
				if (Mathf.Abs(stickRotation) < 0.25f)
				{
					stickRotation = 0f;
				}
				// The gamepad rate is scaled by unscaledDeltaTime × 60, so it stays near one unit
				// per frame at 60 fps and is unaffected by timeScale.
				float angle = ((!Script.IsActiveGamepad()) ? (m_cursorMovementValue * rotationSpeed) : (stickRotation * rotationSpeed * Time.unscaledDeltaTime * 60f));
				base.transform.RotateAround(position, Vector3.up, angle);
				m_referencePosition = base.transform.position;
				m_currentZoom += VInput.InventoryZoom.Value * zoomSpeed;
				// Zoom stays between 0 and maxZoom.
				m_currentZoom = Mathf.Clamp(m_currentZoom, 0f, maxZoom);
				Vector3 zoomOffset = base.transform.forward * m_currentZoom;
				base.transform.position = m_referencePosition + zoomOffset;
			}
			else
			{
				Reset();
			}
		}
	}

	private void OnPreCull()
	{
		// OnPreCull runs before this camera culls, so the lighting swap affects only its own
		// render.
		for (int i = 0; i < m_sceneLights.Count; i++)
		{
			Light light = m_sceneLights[i];
			if (light != null)
			{
				light.enabled = false;
			}
		}
		for (int j = 0; j < m_inventoryLights.Count; j++)
		{
			Light inventoryLight = m_inventoryLights[j];
			if (inventoryLight != null)
			{
				inventoryLight.enabled = true;
			}
		}
		if (reflectionInventory != null)
		{
			reflectionInventory.enabled = true;
		}
		// The intensity is saved before the overlay is cleared so that OnPostRender and Reset can
		// restore it.
		m_prevOverlayIntensity = Game.player.overlayIntensity;
		Game.player.SetOverlay(null);
		if (Game.player.environmentLight)
		{
			Game.player.environmentLight.SetActive(false);
		}
		if (Game.player.playerLight)
		{
			Game.player.playerLight.SetActive(false);
		}
	}

	private void OnPostRender()
	{
		// Undoes OnPreCull in the reverse order after this camera has rendered.
		for (int i = 0; i < m_inventoryLights.Count; i++)
		{
			Light light = m_inventoryLights[i];
			if (light != null)
			{
				light.enabled = false;
			}
		}
		for (int j = 0; j < m_sceneLights.Count; j++)
		{
			Light sceneLight = m_sceneLights[j];
			if (sceneLight != null)
			{
				sceneLight.enabled = true;
			}
		}
		if (reflectionInventory != null)
		{
			reflectionInventory.enabled = false;
		}
		if (Game.player)
		{
			Game.player.SetOverlay(null, m_prevOverlayIntensity);
			if (Game.player.environmentLight)
			{
				Game.player.environmentLight.SetActive(true);
			}
			if (Game.player.playerLight)
			{
				Game.player.playerLight.SetActive(true);
			}
		}
	}

	private void OnDisable()
	{
		Reset();
		if (m_camera)
		{
			m_camera.enabled = false;
		}
	}

	public void InitializeLight()
	{
		m_sceneLights.Clear();
		m_inventoryLights.Clear();
		Light[] lights = inventoryLights;
		foreach (Light light in lights)
		{
			light.enabled = false;
			m_inventoryLights.Add(light);
		}
		// Keeps only lights that are enabled, not baked, not under an Actor and not inventory
		// lights; these are the ones switched off during the inventory render.
		Light[] allLights = Object.FindObjectsOfType<Light>();
		foreach (Light sceneLight in allLights)
		{
			if (sceneLight.enabled && !sceneLight.isBaked && !(sceneLight.GetComponentInParent<Actor>() != null) && !m_inventoryLights.Contains(sceneLight))
			{
				m_sceneLights.Add(sceneLight);
			}
		}
		if (m_camera)
		{
			m_camera.enabled = true;
		}
	}

	public void Reset()
	{
		// Returns the camera to its Awake pose and restores the lighting and overlay; this runs
		// every frame while no inventory screen is open and on disable.
		base.transform.localRotation = m_startingRotation;
		base.transform.localPosition = m_startingPosition;
		m_referencePosition = base.transform.position;
		for (int i = 0; i < inventoryLights.Length; i++)
		{
			inventoryLights[i].enabled = false;
		}
		for (int j = 0; j < m_sceneLights.Count; j++)
		{
			Light light = m_sceneLights[j];
			if (light != null)
			{
				light.enabled = true;
			}
		}
		if (reflectionInventory != null)
		{
			reflectionInventory.enabled = false;
		}
		if (Game.player != null)
		{
			Game.player.SetOverlay(null, m_prevOverlayIntensity);
		}
	}
}
