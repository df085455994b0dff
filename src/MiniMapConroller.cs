/*
 * Keeps the corner minimap and the full-screen big map in step with the world. Blips are held in
 * dictionaries keyed by their actor or target transform: player actors, debug actors, quest
 * markers and object markers. Create methods instantiate prefabs under per-kind canvases, and
 * Destroy methods remove the entry and also clear the linked infobar and 3D markers. LateUpdate
 * repositions quest, object and player blips each frame and hides those outside the map bounds or
 * under fog. With a gamepad on the big map, the same pass picks the blip nearest the pointer and
 * swaps tooltips. VisibleBigMap reparents the map image and swaps input buttons, hints and
 * background state between the two views.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MiniMapConroller : MonoBehaviour
{
	/// <summary>
	/// Pairs the marker object with the quest state it was made for, so DestroyQuestInMinimap can
	/// match the quest, and with its blip for per-frame positioning.
	/// </summary>
	private struct QuestMarker
	{
		public GameObject obj;

		public QuestStateInfo quest;

		public MiniMapBlip minimapBlip;

		public QuestMarker(GameObject obj, QuestStateInfo quest, MiniMapBlip minimapBlip)
		{
			this.obj = obj;
			this.quest = quest;
			this.minimapBlip = minimapBlip;
		}
	}

	public enum MarkerType
	{
		Object,
		Quest
	}

	/// <summary>
	/// Set in Awake and cleared in OnDestroy. MiniMapBlip.Awake reads it, so blips must be
	/// instantiated while this controller exists.
	/// </summary>
	[HideInInspector]
	public static MiniMapConroller Instance = null;

	public Image map;

	public Image cornerMapBg;

	public GameObject player;

	public GameObject enemy;

	public GameObject quest;

	public GuiQuestArea areaQuest;

	public GameObject playerCanvas;

	public GameObject othersCanvas;

	public GameObject questCanvas;

	public Text mapLocation;

	public MiniMap minimap;

	public Sprite player_1;

	public Sprite player_2;

	public GameObject parentMinimap;

	public GameObject parentBigMap;

	public GameObject minimapMask;

	public GameObject minimapImg;

	public GameObject playerHelper;

	public GameObject playerHelperBig;

	[Space]
	[SerializeField]
	private Text m_mapNameText;

	[SerializeField]
	private Text m_questNameText;

	[SerializeField]
	private Text m_questDescText;

	[Space]
	[SerializeField]
	private GameObject m_backgroundBack;

	/// <summary>
	/// Player blips from CreatePlayer; LateUpdate positions these every frame.
	/// </summary>
	private Dictionary<Actor, GameObject> m_minimapActor = new Dictionary<Actor, GameObject>();

	private Dictionary<Transform, QuestMarker> m_minimapQuest = new Dictionary<Transform, QuestMarker>();

	private Dictionary<Transform, MiniMapBlip> m_minimapObject = new Dictionary<Transform, MiniMapBlip>();

	/// <summary>
	/// Blips from CreateEnemy start inactive and are moved only through UpdateDebugActorInMinimap;
	/// LateUpdate does not iterate them.
	/// </summary>
	private Dictionary<Actor, GameObject> m_minimapActorDebug = new Dictionary<Actor, GameObject>();

	/// <summary>
	/// World box set by SetMapBounds; ComputePosition hides any blip whose target lies outside it
	/// in top-down terms.
	/// </summary>
	private Bounds m_minimapBounds = default(Bounds);

	private Vector3 m_minimapOffset = new Vector3(0f, 0f, 0f);

	/// <summary>
	/// The blip whose tooltip UpdateObject last opened. Together with m_lastBlipWasPlayer it picks
	/// the hide call, because the player's tooltip lives on playerHelperBig rather than on the
	/// blip.
	/// </summary>
	private MiniMapBlip m_lastBlipWithTooltip;

	private bool m_lastBlipWasPlayer;

	/// <summary>
	/// Which world image the big map shows. It is seeded from Game.isDreamworld when the big map
	/// opens and flipped by ChangeMapWorldImage, independent of the world the player is in.
	/// </summary>
	private bool m_currentMapWorldIsDream;

	public Bounds minimapBounds
	{
		get
		{
			return m_minimapBounds;
		}
	}

	public Vector3 minimapOffset
	{
		get
		{
			return m_minimapOffset;
		}
	}

	public bool visibleBigMap
	{
		get
		{
			return minimap.visibleBigMinimap;
		}
	}

	/// <summary>
	/// Sets the singleton before anything else; the big map parent starts hidden, so the corner
	/// view is the initial state.
	/// </summary>
	private void Awake()
	{
		Instance = this;
		parentBigMap.SetActive(false);
		minimap = map.GetComponent<MiniMap>();
		if (mapLocation)
		{
			mapLocation.text = GFLanguageManager.GetTextValue(Scenes.GetCurrentSceneDisplayName());
		}
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	private void Start()
	{
	}

	/// <summary>
	/// Runs after Update, so blips follow where their targets ended up this frame.
	/// </summary>
	private void LateUpdate()
	{
		UpdateObject();
	}

	private void Update()
	{
		// The world-switch input only acts while the big map is open.
		if (visibleBigMap && VInput.MapChangeWorld.WasPressed)
		{
			ChangeMapWorldImage();
		}
	}

	/// <summary>
	/// Player blips sit on playerCanvas, and the player_1 sprite replaces the prefab's sprite only
	/// when the actor has a PlayerController. Dictionary.Add throws if the actor already has a
	/// blip, whereas the marker creators return null instead.
	/// </summary>
	public void CreatePlayer(Actor actor)
	{
		PlayerController playerController = actor.GetComponent<PlayerController>();
		GameObject blipObject = Object.Instantiate(player, new Vector3(0f, 0f, 0f), Quaternion.identity);
		blipObject.transform.SetParent(playerCanvas.gameObject.transform, false);
		MiniMapBlip blip = blipObject.GetComponent<MiniMapBlip>();
		if (playerController)
		{
			blip.blipImage.sprite = player_1;
		}
		blip.target = actor.transform;
		m_minimapActor.Add(actor, blipObject);
	}

	/// <summary>
	/// Enemy blips are parented to this controller's own object and start inactive; SetShowMinimap
	/// turns them on.
	/// </summary>
	public void CreateEnemy(Actor actor)
	{
		GameObject blipObject = Object.Instantiate(enemy, new Vector3(0f, 0f, 0f), Quaternion.identity);
		blipObject.transform.SetParent(base.gameObject.transform, false);
		MiniMapBlip blip = blipObject.GetComponent<MiniMapBlip>();
		blip.target = actor.transform;
		blipObject.SetActive(false);
		m_minimapActorDebug.Add(actor, blipObject);
	}

	/// <summary>
	/// Returns null without creating anything when the transform already has a quest marker. The
	/// infobar quest marker is shown only when the new marker has no GuiQuestArea, that is, when
	/// the target had no QuestArea. A key of -1 keeps the prefab's tooltip text key.
	/// </summary>
	public MiniMapBlip CreateQuestMarker(Transform objectMinimap, QuestStateInfo quest, GameObject graphicsWorld3d = null, int key = -1)
	{
		MiniMapBlip blip = null;
		if (m_minimapQuest.ContainsKey(objectMinimap))
		{
			return null;
		}
		if (objectMinimap != null)
		{
			GameObject obj = CrateMarker(objectMinimap, out blip, MarkerType.Quest);
			m_minimapQuest.Add(objectMinimap, new QuestMarker(obj, quest, blip));
			GuiQuestArea questArea = obj.GetComponent<GuiQuestArea>();
			if (questArea == null)
			{
				InfobarController.Instance.ShowQuestMarker(objectMinimap.gameObject);
			}
		}
		if (key != -1)
		{
			blip.toolTipTextKey = key;
		}
		return blip;
	}

	/// <summary>
	/// Uses the same duplicate rule as CreateQuestMarker. Object markers go under othersCanvas and
	/// are fog-checked each frame. A 3D world marker is made only when graphicsWorld3d is given.
	/// The infobar marker is made only when otherMarker is true, using the passed sprite, size (50
	/// by 50 by default) and animator.
	/// </summary>
	public MiniMapBlip CreateObjectMarker(Transform objectMinimap, GameObject graphicsWorld3d = null, bool otherMarker = false, Sprite otherMarkerSprite = null, float otherMarkerScaleX = 50f, float otherMarkerScaleY = 50f, RuntimeAnimatorController markerAnimator = null, int key = -1)
	{
		MiniMapBlip blip = null;
		if (m_minimapObject.ContainsKey(objectMinimap))
		{
			return null;
		}
		if (objectMinimap != null)
		{
			CrateMarker(objectMinimap, out blip);
			m_minimapObject.Add(objectMinimap, blip);
			if (graphicsWorld3d)
			{
				QuestManager.Instance.CreateQuestMarker3D(graphicsWorld3d, objectMinimap);
			}
			if (otherMarker)
			{
				InfobarController.Instance.ShowMarker(objectMinimap.gameObject, otherMarkerSprite, otherMarkerScaleX, otherMarkerScaleY, markerAnimator);
			}
		}
		if (key != -1)
		{
			blip.toolTipTextKey = key;
		}
		return blip;
	}

	/// <summary>
	/// Searches player blips first, then debug blips; an actor in neither is ignored.
	/// </summary>
	public void SetShowMinimap(Actor actor, bool visible = true)
	{
		GameObject value;
		if (m_minimapActor.TryGetValue(actor, out value) || m_minimapActorDebug.TryGetValue(actor, out value))
		{
			value.SetActive(visible);
		}
	}

	/// <summary>
	/// Only the first match is removed: a player blip is taken ahead of a debug blip.
	/// </summary>
	public void DestroyActorInMinimap(Actor actor)
	{
		GameObject value;
		if (m_minimapActor.TryGetValue(actor, out value))
		{
			m_minimapActor.Remove(actor);
			Object.Destroy(value);
		}
		else if (m_minimapActorDebug.TryGetValue(actor, out value))
		{
			m_minimapActorDebug.Remove(actor);
			Object.Destroy(value);
		}
	}

	/// <summary>
	/// Removes a quest marker whatever quest it belongs to. The test on the Transform guards the
	/// gameObject access below, and infobar and 3D cleanup are skipped when those singletons are
	/// absent.
	/// </summary>
	public void DestroyDefaultMarkerInMinimap(Transform markerTransform)
	{
		QuestMarker value;
		if (!m_minimapQuest.TryGetValue(markerTransform, out value) || !(markerTransform != null))
		{
			return;
		}
		m_minimapQuest.Remove(markerTransform);
		Object.Destroy(value.obj);
		if (InfobarController.Instance)
		{
			InfobarController.Instance.HideQuestMarker(markerTransform.gameObject);
		}
		if (QuestManager.Instance)
		{
			QuestManager.Instance.DestroyQuestMarker3D(markerTransform);
		}
	}

	public void DestroyQuestInMinimap(Transform objTransform, QuestStateInfo quest = null)
	{
		QuestMarker value;
		if (!m_minimapQuest.TryGetValue(objTransform, out value) || !(objTransform != null))
		{
			return;
		}
		// When a quest is given, a marker registered under a different quest stays, so one quest
		// cannot remove a marker another quest placed on the same transform.
		if (quest != null && value.quest != quest)
		{
			return;
		}
		m_minimapQuest.Remove(objTransform);
		Object.Destroy(value.obj);
		if (InfobarController.Instance)
		{
			InfobarController.Instance.HideQuestMarker(objTransform.gameObject);
		}
		if (QuestManager.Instance)
		{
			QuestManager.Instance.DestroyQuestMarker3D(objTransform);
		}
	}

	/// <summary>
	/// Undoes CreateObjectMarker: it removes the blip, the infobar marker and any 3D marker for the
	/// transform.
	/// </summary>
	public void DestroyObjectInMinimap(Transform objTransform)
	{
		MiniMapBlip value;
		if (m_minimapObject.TryGetValue(objTransform, out value))
		{
			m_minimapObject.Remove(objTransform);
			Object.Destroy(value.gameObject);
			if (InfobarController.Instance)
			{
				InfobarController.Instance.HideMarker(objTransform.gameObject);
			}
			if (QuestManager.Instance)
			{
				QuestManager.Instance.DestroyQuestMarker3D(objTransform);
			}
		}
	}

	public void UpdateActorInMinimap(Actor actor)
	{
		GameObject value;
		if (m_minimapActor.TryGetValue(actor, out value))
		{
			// Calls UpdatePosition with bigMap false, so a keepInBounds blip is clamped to the
			// corner map even while the big map is open.
			value.GetComponent<MiniMapBlip>().UpdatePosition(map.GetComponent<MiniMap>().UpdateObjectInMinimap(actor.transform));
		}
	}

	public void UpdateDebugActorInMinimap(Actor actor)
	{
		GameObject value;
		// The first call for an actor only creates its hidden blip; later calls move it.
		if (!m_minimapActorDebug.TryGetValue(actor, out value))
		{
			CreateEnemy(actor);
		}
		else
		{
			value.GetComponent<MiniMapBlip>().UpdatePosition(map.GetComponent<MiniMap>().UpdateObjectInMinimap(actor.transform));
		}
	}

	public void SetBackgroundMap(Sprite bac, bool setMaterial = true)
	{
		map.sprite = bac;
		// With setMaterial false, the map material's texture is left as it was.
		if (setMaterial)
		{
			minimap.SetMaterialTexture();
		}
	}

	public void SetFogOfWar(string p)
	{
		minimap.SetFogOfWar(p);
	}

	/// <summary>
	/// Bounds cover every Renderer under mapSizeObject; ComputePosition hides blips by them, and
	/// the map recenters on the player at once.
	/// </summary>
	public void SetMapBounds(GameObject mapSizeObject, Vector3 offset)
	{
		m_minimapBounds = UnityUtils.CalculateBounds<Renderer>(mapSizeObject);
		m_minimapOffset = offset;
		minimap.CenterToPlayer();
	}

	public void ClearDebugActor()
	{
		// Keys are copied first because DestroyActorInMinimap removes entries, and a Dictionary
		// cannot be changed while it is being enumerated.
		List<Actor> actors = new List<Actor>();
		foreach (KeyValuePair<Actor, GameObject> entry in m_minimapActorDebug)
		{
			actors.Add(entry.Key);
		}
		foreach (Actor actor in actors)
		{
			DestroyActorInMinimap(actor);
		}
	}

	/// <summary>
	/// Order matters: visibleBigMinimap is set before SwitchBoundryPositions and ReparentMap, which
	/// depend on it. All inventory buttons and hints are cleared; on open they are replaced with
	/// map controls, with the world-switch action chosen from Game.isDreamworld. On close, zoom
	/// resets, the current world image returns and the background state saved on open is restored.
	/// </summary>
	public void VisibleBigMap(bool value)
	{
		if (mapLocation)
		{
			mapLocation.gameObject.SetActive(!value);
		}
		cornerMapBg.enabled = !value;
		minimap.visibleBigMinimap = value;
		minimap.SwitchBoundryPositions();
		ReparentMap();
		if (playerHelper && playerHelperBig)
		{
			playerHelper.SetActive(!value);
			playerHelperBig.SetActive(value);
		}
		InventoryButtonsController.UnregisterAllButon();
		InventoryHintsController.UnregisterAllHints();
		if (value)
		{
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Close, CloseButton);
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.MapMove);
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.MapZoom);
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.MapReset);
			InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.MapResetZoom);
			InventoryButtonsController.RegisterButton(Game.isDreamworld ? GuiButton.ButtonAction.MapChangeToReal : GuiButton.ButtonAction.MapChangeToDream, ChangeMapWorldImage);
			InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftHold, GuiButton.ButtonAction.MapMove);
			InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseRightClick, GuiButton.ButtonAction.MapReset);
			InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseMiddleClick, GuiButton.ButtonAction.MapZoom);
			InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseMiddleClick, GuiButton.ButtonAction.MapResetZoom);
			InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Enter, Game.isDreamworld ? GuiButton.ButtonAction.MapChangeToReal : GuiButton.ButtonAction.MapChangeToDream);
			InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close);
			if (m_mapNameText)
			{
				int currentSceneDisplayName = Scenes.GetCurrentSceneDisplayName();
				// A negative display name id hides the map name label.
				if (currentSceneDisplayName >= 0)
				{
					m_mapNameText.gameObject.SetActive(true);
					m_mapNameText.text = GFLanguageManager.GetText(currentSceneDisplayName);
				}
				else
				{
					m_mapNameText.gameObject.SetActive(false);
				}
			}
			Quest activeQuest = QuestManager.activeQuest;
			if (activeQuest != null)
			{
				if (m_questNameText)
				{
					m_questNameText.gameObject.SetActive(true);
					m_questNameText.text = activeQuest.displayText.text;
				}
				if (m_questDescText)
				{
					// Shows the description for the quest's current state, and hides the label
					// when no state info exists.
					QuestStateInfo questStateInfo = activeQuest.GetQuestStateInfo(activeQuest.state);
					if (questStateInfo != null)
					{
						m_questDescText.gameObject.SetActive(true);
						m_questDescText.text = questStateInfo.text.text;
					}
					else if (m_questDescText)
					{
						m_questDescText.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				if (m_questNameText)
				{
					m_questNameText.gameObject.SetActive(false);
				}
				if (m_questDescText)
				{
					m_questDescText.gameObject.SetActive(false);
				}
			}
			if (m_backgroundBack)
			{
				m_backgroundBack.SetActive(true);
			}
			// The state saved here is brought back by RestoreState on close.
			BackgroundBack.SaveState();
			BackgroundBack.HideAll();
			BackgroundBack.SetVisible(BackgroundBack.Element.XButton, true);
			BackgroundBack.ChangeBlackAlphaTo(0f);
			m_currentMapWorldIsDream = Game.isDreamworld;
		}
		else
		{
			minimap.SetZoomDefault();
			Game.Instance.ChangeMinimapImageTo(Game.MinimapImage.Current);
			BackgroundBack.ChangeBlackAlphaToDefault();
			BackgroundBack.RestoreState();
			if (m_backgroundBack)
			{
				m_backgroundBack.SetActive(false);
			}
		}
		// Runs for both directions; gamepad targeting stays off while the big map is open.
		minimap.CenterToPlayer(false);
		GamepadManualTargeting.SetTargetingActive(!value);
		minimap.UpdateGamepadPointer();
	}

	/// <summary>
	/// Returns null when Game.player has no blip.
	/// </summary>
	public Transform PlayerBlipTransform()
	{
		GameObject value;
		if (!m_minimapActor.TryGetValue(Game.player, out value))
		{
			return null;
		}
		return value.transform;
	}

	private void CloseButton()
	{
		if (GuiMain.Instance)
		{
			GuiMain.Instance.SetMapEnabled(false);
		}
	}

	/// <summary>
	/// Flips only the map image shown, then swaps the Enter hint and the button to offer the other
	/// world. For example, after switching to dream, both read MapChangeToReal and the
	/// MapChangeToDream button is removed.
	/// </summary>
	private void ChangeMapWorldImage()
	{
		m_currentMapWorldIsDream = !m_currentMapWorldIsDream;
		if (Game.Instance)
		{
			Game.Instance.ChangeMinimapImageTo(m_currentMapWorldIsDream ? Game.MinimapImage.Dream : Game.MinimapImage.Normal);
		}
		InventoryHintsController.UnregisterHint(InventoryHintsController.Hint.Enter);
		InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Enter, m_currentMapWorldIsDream ? GuiButton.ButtonAction.MapChangeToReal : GuiButton.ButtonAction.MapChangeToDream);
		InventoryButtonsController.UnregisterButton(m_currentMapWorldIsDream ? GuiButton.ButtonAction.MapChangeToDream : GuiButton.ButtonAction.MapChangeToReal);
		InventoryButtonsController.RegisterButton(m_currentMapWorldIsDream ? GuiButton.ButtonAction.MapChangeToReal : GuiButton.ButtonAction.MapChangeToDream, ChangeMapWorldImage);
	}

	/// <summary>
	/// Opening moves parentBigMap under GuiMain's root and puts the map image first among its
	/// children, so it is drawn behind later siblings. It also disables this object's Mask and
	/// Image so the image is not clipped to the corner. Closing moves both back and re-enables the
	/// clipping.
	/// </summary>
	private void ReparentMap()
	{
		if (minimap.visibleBigMinimap)
		{
			parentBigMap.GetComponent<RectTransform>().SetParent(GuiMain.Instance.gameObject.GetComponent<RectTransform>(), false);
			minimapImg.transform.SetParent(parentBigMap.transform, false);
			minimapImg.transform.SetAsFirstSibling();
			GetComponent<Mask>().enabled = false;
			GetComponent<Image>().enabled = false;
			parentBigMap.SetActive(true);
			parentBigMap.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		}
		else
		{
			parentBigMap.GetComponent<RectTransform>().SetParent(base.gameObject.GetComponent<RectTransform>(), false);
			minimapImg.transform.SetParent(parentMinimap.transform, false);
			GetComponent<Mask>().enabled = true;
			GetComponent<Image>().enabled = true;
			parentBigMap.SetActive(false);
		}
	}

	/// <summary>
	/// Pointer and blip are compared in one space: the blip's anchored position plus MapPosition.
	/// Selection runs only when a gamepad drives the big map and the map is not moving.
	/// </summary>
	private void UpdateObject()
	{
		bool gamepadOnBigMap = VInput.lastActiveDevice == VInput.InputDevice.Gamepad && minimap && minimap.visibleBigMinimap;
		bool canSelect = gamepadOnBigMap && !minimap.IsMoving;
		Vector2 pointerPosition = (minimap ? minimap.PointerPosition : default(Vector2));
		Vector2 mapPosition = (minimap ? minimap.MapPosition : default(Vector2));
		Transform closestTarget = null;
		MiniMapBlip closestBlip = null;
		bool closestIsPlayer = false;
		float closestSqrDistance = float.MaxValue;
		foreach (KeyValuePair<Transform, QuestMarker> questEntry in m_minimapQuest)
		{
			// Quest markers are wrapped into the pair shape ComputePosition takes; unlike object
			// markers they are not fog-checked.
			KeyValuePair<Transform, MiniMapBlip> kv = new KeyValuePair<Transform, MiniMapBlip>(questEntry.Key, questEntry.Value.minimapBlip);
			ComputePosition(kv, minimap);
			if (!(questEntry.Key == null))
			{
				bool isVisible = kv.Value && kv.Value.blipImage && kv.Value.blipImage.enabled;
				if (!isVisible)
				{
					continue;
				}
				if (canSelect)
				{
					// Squared distance is enough for the comparison; the true distance is computed
					// once, for the winner only.
					float sqrDistance = Vector2.SqrMagnitude(kv.Value.myRecTransform.anchoredPosition + mapPosition - pointerPosition);
					if (sqrDistance < closestSqrDistance)
					{
						closestSqrDistance = sqrDistance;
						closestTarget = questEntry.Key;
						closestBlip = kv.Value;
						closestIsPlayer = false;
					}
				}
			}
		}
		foreach (KeyValuePair<Transform, MiniMapBlip> objectEntry in m_minimapObject)
		{
			ComputePosition(objectEntry, minimap, true);
			if (!(objectEntry.Key == null))
			{
				bool isVisible = objectEntry.Value && objectEntry.Value.blipImage && objectEntry.Value.blipImage.enabled;
				if (!isVisible)
				{
					continue;
				}
				if (canSelect)
				{
					float sqrDistance = Vector2.SqrMagnitude(objectEntry.Value.myRecTransform.anchoredPosition + mapPosition - pointerPosition);
					if (sqrDistance < closestSqrDistance)
					{
						closestSqrDistance = sqrDistance;
						closestTarget = objectEntry.Key;
						closestBlip = objectEntry.Value;
						closestIsPlayer = false;
					}
				}
			}
		}
		bool playerHandled = false;
		foreach (KeyValuePair<Actor, GameObject> actorEntry in m_minimapActor)
		{
			MiniMapBlip actorBlip = actorEntry.Value.GetComponent<MiniMapBlip>();
			ComputePosition(new KeyValuePair<Transform, MiniMapBlip>(actorEntry.Key.transform, actorBlip), minimap);
			if (!(actorEntry.Key == null) && actorBlip.gameObject.activeSelf)
			{
				bool isVisible = actorBlip && actorBlip.blipImage && actorBlip.blipImage.enabled;
				if (!isVisible)
				{
					continue;
				}
				// Only the first visible, active actor blip places playerHelperBig and can be
				// selected; the rest are positioned but skipped.
				if (!playerHandled)
				{
					playerHelperBig.transform.position = actorEntry.Value.transform.position;
					playerHandled = true;
					if (canSelect)
					{
						float sqrDistance = Vector2.SqrMagnitude(actorBlip.myRecTransform.anchoredPosition + mapPosition - pointerPosition);
						if (sqrDistance < closestSqrDistance)
						{
							closestSqrDistance = sqrDistance;
							closestTarget = actorEntry.Key.transform;
							closestBlip = actorBlip;
							closestIsPlayer = true;
						}
					}
				}
			}
		}
		if (canSelect && closestSqrDistance < float.MaxValue)
		{
			MiniMapBlip selectedBlip = null;
			// A blip counts as selected only within 30 units of the pointer. If the nearest is 25
			// units away, the map centers on its target. If it is 40 units away, selectedBlip
			// stays null, which closes any open tooltip below.
			float distance = Vector2.Distance(pointerPosition, closestBlip.myRecTransform.anchoredPosition + mapPosition);
			if (distance <= 30f)
			{
				minimap.CenterToPosition(closestTarget.position);
				selectedBlip = closestBlip;
			}
			// Tooltips change only when the selection changes, so the same blip is not reopened
			// every frame.
			if (m_lastBlipWithTooltip != selectedBlip)
			{
				if (m_lastBlipWithTooltip != null)
				{
					if (m_lastBlipWasPlayer)
					{
						playerHelperBig.GetComponent<GuiToolTipObject>().HideTootip();
					}
					else
					{
						m_lastBlipWithTooltip.HideToolTip();
					}
				}
				if (selectedBlip != null)
				{
					if (closestIsPlayer)
					{
						playerHelperBig.GetComponent<GuiToolTipObject>().ShowTooltip();
					}
					else
					{
						selectedBlip.ShowToolTip();
					}
				}
			}
			m_lastBlipWithTooltip = selectedBlip;
			m_lastBlipWasPlayer = closestIsPlayer;
		}
		else if (m_lastBlipWithTooltip != null)
		{
			// Without a selection pass, an open tooltip stays until the pointer is more than 30
			// units from its blip.
			float lastDistance = Vector2.Distance(pointerPosition, m_lastBlipWithTooltip.myRecTransform.anchoredPosition + mapPosition);
			if (lastDistance > 30f)
			{
				if (m_lastBlipWasPlayer)
				{
					playerHelperBig.GetComponent<GuiToolTipObject>().HideTootip();
				}
				else
				{
					m_lastBlipWithTooltip.HideToolTip();
				}
				m_lastBlipWithTooltip = null;
			}
		}
	}

	/// <summary>
	/// Decides each blip's visibility per frame. A target outside the map bounds hides it. Fog
	/// alpha above 0.8 hides it when checkForFog is set. A blip without keepInBounds on the corner
	/// map shows only while inside the map. Otherwise a hidden blip is shown again, and a faded-out
	/// Fadeable is restarted with Hide then FadeIn.
	/// </summary>
	private void ComputePosition(KeyValuePair<Transform, MiniMapBlip> pair, MiniMap minimap, bool checkForFog = false)
	{
		if (!(pair.Key == null))
		{
			MiniMapBlip value = pair.Value;
			if (!UnityUtils.IsInBoundsTopDown(minimapBounds, pair.Key.position))
			{
				value.blipImage.enabled = false;
				if (value.blipFade)
				{
					value.blipFade.Hide();
				}
				return;
			}
			// The position is written before the IsInside check below, which reads the blip's
			// updated RectTransform.
			Vector2 position = minimap.UpdateObjectInMinimap(pair.Key);
			value.UpdatePosition(position, visibleBigMap);
			if (checkForFog && minimap.GetFogAlphaAt(pair.Key.position) > 0.8f)
			{
				value.blipImage.enabled = false;
				if (value.blipFade)
				{
					value.blipFade.Hide();
				}
			}
			else if (!value.keepInBounds && !minimap.visibleBigMinimap)
			{
				if (!minimap.IsInside(pair.Value.myRecTransform))
				{
					value.blipImage.enabled = false;
					if (value.blipFade)
					{
						value.blipFade.Hide();
					}
				}
				else
				{
					value.blipImage.enabled = true;
					if (value.blipFade && value.blipFade.IsFadedOut())
					{
						value.blipFade.Hide();
						value.blipFade.FadeIn();
					}
				}
			}
			else if (!value.blipImage.enabled)
			{
				value.blipImage.enabled = true;
				if (value.blipFade && value.blipFade.IsFadedOut())
				{
					value.blipFade.Hide();
					value.blipFade.FadeIn();
				}
			}
		}
	}

	/// <summary>
	/// Picks the canvas by marker type and the prefab by target: a target with a QuestArea gets the
	/// areaQuest prefab, wired to that area, and all others get the quest prefab. Each marker is
	/// rotated to -135 degrees on z and activated before it is returned.
	/// </summary>
	private GameObject CrateMarker(Transform objectMinimap, out MiniMapBlip blip, MarkerType markerType = MarkerType.Object)
	{
		GameObject parentCanvas = othersCanvas;
		if (markerType == MarkerType.Quest)
		{
			parentCanvas = questCanvas;
		}
		GameObject prefab = quest;
		QuestArea questArea = objectMinimap.GetComponent<QuestArea>();
		if (questArea != null)
		{
			prefab = areaQuest.gameObject;
		}
		GameObject marker = Object.Instantiate(prefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
		marker.transform.SetParent(parentCanvas.transform, false);
		blip = marker.GetComponent<MiniMapBlip>();
		blip.target = objectMinimap;
		if (questArea != null)
		{
			GuiQuestArea guiQuestArea = marker.GetComponent<GuiQuestArea>();
			if (guiQuestArea != null)
			{
				guiQuestArea.SetQuestArea(questArea);
			}
		}
		marker.GetComponent<RectTransform>().localEulerAngles = new Vector3(0f, 0f, -135f);
		marker.SetActive(true);
		return marker;
	}
}
