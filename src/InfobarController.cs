/*
 * Keeps a pool of over-head UI bars that follow world objects on screen and show names, health and
 * shield, barks, quest markers, interaction buttons and floating damage numbers. Bars are
 * pre-built in Awake and held in deactive and active linked lists. ReassignedBar hands one out per
 * GameObject and records the pairing in m_objects_novySystem. The Show methods add an
 * InfobarObject.InfobarState flag to the bar, and the Hide methods remove their flag and call
 * HideComponent, which returns the bar to the pool only once no flag is left. Each frame Update
 * re-projects every mapped bar, runs the delayed health-bar hide queue, pushes overlapping
 * floating texts upward and keeps active barks inside the screen. Selection changes arrive in
 * SetActor through the current player's onSelectActorDelegate, which is moved to the new player
 * whenever Game.playerChanged fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene singleton reached through Instance. Other systems call its public Show/Hide methods with
/// the GameObject or Actor a bar should follow.
/// </summary>
public class InfobarController : MonoBehaviour
{
	/// <summary>
	/// Prefab cloned by CreateBar for every pooled bar. It must carry a GuiOverHeadBar and a
	/// RectTransform, because both are fetched right after instantiation.
	/// </summary>
	public GameObject parent;
	public GameObject parentLite;
	/// <summary>
	/// Sprite that MakeHostile hands to the life bar's GuiLife.SetProgress. It is the default for
	/// every shown health bar.
	/// </summary>
	public Sprite normalLifeImg;
	/// <summary>
	/// Sprite that MakeAlly swaps in for AI actors flagged as allies.
	/// </summary>
	public Sprite allyLifeImg;
	public Sprite questMarkerImg;
	/// <summary>
	/// Animator controller that ShowQuestMarker puts on the shared marker object. ShowMarker may
	/// have replaced it with another controller or with null.
	/// </summary>
	public RuntimeAnimatorController questMarkerAnimator;
	public GuiRotationElement rotationElement;
	public GuiProgressElement progressElement;
	public GuiCraftingResourceDescription craftingDescription;
	/// <summary>
	/// Rect that ShowAllowedCharacters moves under the selected actor's bar so the
	/// required-character icons appear next to its name.
	/// </summary>
	public RectTransform requiredPuppetsRect;
	/// <summary>
	/// Supplies the requiredPuppets images. Slot i is filled for the i-th required character.
	/// </summary>
	public GuiCharArea guiCharArea;

	/// <summary>
	/// Portrait sprites searched by getBarkCharacterSprite. A sprite matches when its name equals
	/// the speaker name with all spaces removed.
	/// </summary>
	public Sprite[] loadSprite;

    /// <summary>
    /// Pairs a selected item with the bar ShowName gave it, so SetItems can tell which items are
    /// already displayed and which must be hidden.
    /// </summary>
    private class CachedItem
    {
        public IItem item;
        public InfobarObject infobarObject;
        public bool shouldDelete;

        public CachedItem(IItem i, InfobarObject infobarObj)
        {
            item = i;
            infobarObject = infobarObj;
            shouldDelete = false;
        }
    }

	[HideInInspector]
	public List<ActorHealthBarDelay> actorDelayQueue = new List<ActorHealthBarDelay>();
	/// <summary>
	/// Pool of inactive floating-text objects. CreateBar seeds it up to 50, AddInfobarText takes
	/// from the front, and DeactiveTextBar appends back.
	/// </summary>
	private LinkedList<GameObject> m_deactiveText = new LinkedList<GameObject>();
	/// <summary>
	/// Every floating text currently shown across all bars, in the order added. Update walks it
	/// from newest to oldest to push older texts up.
	/// </summary>
	public LinkedList<GameObject> m_activeText = new LinkedList<GameObject>();

	/// <summary>
	/// Bars whose gamepad-button and name area were turned on by ShowButtonGamepad.
	/// HideButtonGamepad drains this list.
	/// </summary>
	private List<InfobarObject> m_activeButton = new List<InfobarObject>();
	/// <summary>
	/// Bars whose name ShowName turned on. HideAllActiveNames deactivates them and empties the
	/// list.
	/// </summary>
	private List<InfobarObject> m_activeName = new List<InfobarObject>();	
	/// <summary>
	/// Three offsets given in turn to GuiInfoBarText.SetProperty, indexed by m_counterPosition, so
	/// consecutive texts on a bar do not stack on one spot.
	/// </summary>
	private Vector2[] m_xPosition = new Vector2[3];
	/// <summary>
	/// Previous selection, compared in SetActor to tell a new selection from a repeated one.
	/// </summary>
	private Actor _lastSetActor = null;
	private int m_counterPosition = 0;
	/// <summary>
	/// Bars currently assigned to a GameObject. ReassignedBar moves nodes here from m_deactiveBar;
	/// HideComponent, HideOwnerBar and DeleteBar move them back.
	/// </summary>
	private LinkedList<InfobarObject> m_activeBar = new LinkedList<InfobarObject>();
	private LinkedList<InfobarObject> m_deactiveBar = new LinkedList<InfobarObject>();
	/// <summary>
	/// Objects that should carry a quest marker. HideOwnerBar and DeleteBar leave entries here, so
	/// CheckQuestMarker can restore the marker once such an object gets a bar again.
	/// </summary>
	private List<GameObject> m_activeQuest = new List<GameObject>();
	/// <summary>
	/// Seconds an entry waits in actorDelayQueue before its bar is released.
	/// </summary>
	private float m_actorHealthBarHideDelay = 0.8f;

	[HideInInspector]
    public static InfobarController Instance = null;

	/// <summary>
	/// Map from each followed GameObject to its bar. A key's presence is what marks a bar as
	/// assigned, and Update re-positions every value every frame.
	/// </summary>
	private Dictionary<GameObject, InfobarObject> m_objects_novySystem = new Dictionary<GameObject, InfobarObject> ();

    /// <summary>
    /// Items whose names are shown through SetItems, keyed by the item.
    /// </summary>
    private Dictionary<IItem, CachedItem> m_cachedItems = new Dictionary<IItem, CachedItem>();
    /// <summary>
    /// Scratch list reused by each SetItems call and cleared at its end. The initial capacity of 64
    /// avoids growth for common selections.
    /// </summary>
    private List<CachedItem> m_cachedToRemoveItems = new List<CachedItem>(64);
	
	/// <summary>
	/// The offsets are filled here so they exist before any AddInfobarText call, which can come
	/// before Awake finishes on other objects.
	/// </summary>
	protected InfobarController()
	{
		m_xPosition[0] = new Vector2(  0f, 10f);
		m_xPosition[1] = new Vector2(-37f,-15f);
		m_xPosition[2] = new Vector2( 47f,-14f);	
	}

	/// <summary>
	/// Registers the singleton, subscribes both player-change handlers and pre-builds 50 bars. Each
	/// of the first 50 bars also adds one floating text to m_deactiveText.
	/// </summary>
	void Awake()
	{	
		Instance = this;
		Game.playerChanged += _PlayerSwitchListener;
		Game.playerChanged += OnPlayerChangedReassignBark;
		
		for (int i = 0; i < 50; ++i)
			CreateBar();
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	/// <summary>
	/// Undoes the subscriptions from Awake. SetActor is removed from every player because
	/// _PlayerSwitchListener may have attached it to any of them during the session.
	/// </summary>
	void OnDestroy()
	{
		Game.playerChanged -= _PlayerSwitchListener;
		Game.playerChanged -= OnPlayerChangedReassignBark;
		// During scene teardown Game.Instance may already be gone, and then the player list is not
		// touched.
		if (Game.Instance != null)
		{
			for (int i = 0; i < Game.players.Count; ++i)
			{
				var player = Game.players[i] as PlayerController;
				player.onSelectActorDelegate -= SetActor;
			}
		}

		Instance = null;
	}

	/// <summary>
	/// Moves the SetActor subscription from the previous player to the new one. Either side may be
	/// null, for example on the first assignment.
	/// </summary>
	private void _PlayerSwitchListener(PlayerController oldP, PlayerController newP)
	{
		if (oldP)
			oldP.onSelectActorDelegate -= SetActor;
		if (newP)
			newP.onSelectActorDelegate += SetActor;
	}

	void Update () 
	{
		// Every assigned bar is re-projected from its object's current world position each frame.
		foreach (KeyValuePair<GameObject, InfobarObject> pair in m_objects_novySystem)
			UpdateInfobar(pair.Key);

		if (actorDelayQueue.Count > 0)
			ActorHealthBarHideDelay();

		// Compares each text with the one added just before it. The newer text's reference point
		// is its top minus height/3.5. For example, with anchored y 0 and height 35 the point is
		// 35 - 10 = 25; if the older text sits at y 20, then 25 > 20 and the older text rises by
		// 300*deltaTime (about 5 units at 60 fps), until it clears the newer one.
		for (LinkedListNode<GameObject> ptr = m_activeText.Last; ptr!=null && ptr.Previous!=null; ptr = ptr.Previous)
		{
			var rect1 = ptr.Value.transform as RectTransform;
			var rect2 = ptr.Previous.Value.transform as RectTransform;
			
			float rect1Up = rect1.anchoredPosition.y + rect1.rect.height;
			float rect1Center = rect1Up - rect1.rect.height/3.5f;

			var pos = rect2.anchoredPosition;
			if (rect1Center > pos.y)
				rect2.anchoredPosition = new Vector2(pos.x, pos.y + 300*Time.deltaTime);
		}

		// Keeps bark bubbles on screen. barVector is the offset from the bark's reference point to
		// the bar. The point is clamped so half the bark size fits inside the screen, and the bar
		// is placed at the clamped point plus that same offset. Example: screen width 1920, bark
		// width 400, point x 1800 clamps to 1720, so the whole bar shifts 80 left.
		foreach (var ptr in m_activeBar)
		{
			if (!ptr.owerHeadBar.barkBar.gameObject.activeSelf)
				continue;
			var barRt = ptr.owerHeadBar.transform as RectTransform;
			var barkRt = ptr.owerHeadBar.barkBar.transform as RectTransform;
			Vector2 barkVector = (Vector2)barkRt.position+barkRt.sizeDelta/2f;
			Vector2 barVector  = (Vector2)barRt.position-barkVector;

            barkVector.x = Mathf.Clamp(barkVector.x, barkRt.sizeDelta.x/2f, Screen.width - barkRt.sizeDelta.x/2f);
			barkVector.y = Mathf.Clamp(barkVector.y, barkRt.sizeDelta.y/2f, Screen.height - barkRt.sizeDelta.y/2f);

			Vector3 pos = barkVector+barVector;
			// Only x and y are clamped. The bar keeps its own depth.
			pos.z  = barRt.position.z;
            barRt.position = pos;
		}
	}

	/// <summary>
	/// Builds one pooled bar under this object, caches its GuiOverHeadBar and RectTransform, and
	/// leaves it inactive. The final HideComponent call, when the bar reports no visibility state,
	/// is what appends it to m_deactiveBar, and ReassignedBar relies on that after calling
	/// CreateBar.
	/// </summary>
	private void CreateBar()
	{
        InfobarObject infobar_obj = null;
        infobar_obj = new InfobarObject(Object.Instantiate(parent, new Vector3(0f,0f,0f), Quaternion.identity) as GameObject);
        infobar_obj.owner.name = "overHeadBar";
        infobar_obj.owner.transform.SetParent(gameObject.transform,false);
        infobar_obj.owerHeadBar = infobar_obj.owner.GetComponent<GuiOverHeadBar>();

        var recTrans = infobar_obj.owner.GetComponent<RectTransform>();
        infobar_obj.recTrans = recTrans;
        recTrans.position = new Vector3(0f,0f,0);
        infobar_obj.owner.gameObject.SetActive(false);

        // Caps the seeded text pool at 50. Past that, AddInfobarText instantiates texts on demand.
        if (m_deactiveText.Count < 50)
        {
            var newTextBar = Object.Instantiate(infobar_obj.owerHeadBar.textbar, new Vector3(0f, 20f, 0), Quaternion.identity) as GameObject;
            newTextBar.SetActive(false);
            newTextBar.transform.SetParent(infobar_obj.owner.transform, false);
            m_deactiveText.AddLast(newTextBar);
        }
		HideComponent(infobar_obj, null);
	}

	/// <summary>
	/// Does nothing for objects with no assigned bar.
	/// </summary>
	private void UpdateInfobar(GameObject go)
	{
		InfobarObject instance_ = null;
		if (!m_objects_novySystem.TryGetValue (go, out instance_))
			return;
		UpdatePosition (instance_, go);
	}

    /// <summary>
    /// Turns off the life display on every assigned actor bar by calling SetVisibleHealthBar with
    /// show false. Bars stay assigned, and HealtVisible is still set on them.
    /// </summary>
    public void HideAllOverHeadBars()
    {
        foreach (var pair in m_objects_novySystem)
        {
            if (pair.Value.actor)
                Instance.SetVisibleHealthBar(pair.Value.actor, false);
        }
    }

    public void ResetOverHeadBars()
    {
    }
	
	/// <summary>
	/// Null actors and actors already queued are ignored. The timestamp uses
	/// Time.timeSinceLevelLoad because ActorHealthBarHideDelay compares against the same clock.
	/// </summary>
	public void AddActorToHealthBarDelayQueue(GameObject actor)
	{
		if (!actor)
			return;
		
		for (int i = 0; i < actorDelayQueue.Count; i++) 
		{
			if (actorDelayQueue[i].actor == actor)
				return;
		}
		ActorHealthBarDelay actorForDelay = new ActorHealthBarDelay();
		actorForDelay.actor = actor;
		actorForDelay.hideInitTime = Time.timeSinceLevelLoad;
		actorDelayQueue.Add(actorForDelay);
	}
	
	/*========================== SET/HIDE BAR ==========================*/
	public InfobarObject ShowName(IItem item, string name)
	{		
		// Gets or assigns the item's bar, shows the name area with the gamepad icon off, and sizes
		// the name background to the text. It sets NameVisible and returns the bar, or returns
		// null when no bar could be assigned.
		GameObject go = item.GetGameObject();	
		
		InfobarObject instance_ = ReassignedBar (go);
		if (instance_ == null)
			return null;

		instance_.owner.SetActive(true);
		
		instance_.owerHeadBar.nameArea.SetActive(true);
		instance_.owerHeadBar.gamepadButtonAndNameArea.SetActive(true);
		instance_.owerHeadBar.gamepadButtonImage.gameObject.SetActive(false);

		var text = instance_.owerHeadBar.nameArea.GetComponentInChildren<Text>();
		text.text = name;

		var textContent = new GUIContent(name);
		GUIStyle buttonStyle = new GUIStyle();
		buttonStyle.font = text.font;
		buttonStyle.fontSize = text.fontSize;
		buttonStyle.fontStyle = text.fontStyle;
		
		Vector2 textSize;
		// GUIStyle.CalcSize measures with IMGUI rules rather than the uGUI Text layout, so the
		// result is scaled down: divided by 2.7 for the four listed languages and by 1.3
		// otherwise. Example: a measured width of 260 in another language gives 200.
		if (GFLanguageManager.language == "zhs" || GFLanguageManager.language == "kor" || GFLanguageManager.language == "zho" || GFLanguageManager.language == "jpn")
			textSize = buttonStyle.CalcSize(textContent)/2.7f;
		else 
			textSize = buttonStyle.CalcSize(textContent)/1.3f;
		var img = instance_.owerHeadBar.nameArea.GetComponent<Image>();

		// Adds 30 units of padding and shifts the area left by half its width so it is centred
		// over the object. With textSize.x 200 the width is 230 and x is -115.
		img.rectTransform.sizeDelta = new Vector2((textSize.x + 30), img.rectTransform.sizeDelta.y);
		instance_.owerHeadBar.nameArea.transform.localPosition = new Vector3(-((textSize.x+30)/2), instance_.owerHeadBar.nameArea.transform.localPosition.y, instance_.owerHeadBar.nameArea.transform.localPosition.z); 

		// a click detector for the name
		var detector = instance_.owerHeadBar.nameArea.GetComponent<BoxCollider2D>();
		// The collider is sized to the background and offset by half its size, so the clickable
		// box spans the background from its local origin.
		if (detector != null)
		{
			detector.size = img.rectTransform.sizeDelta;
			detector.offset = new Vector2(img.rectTransform.sizeDelta.x/2, img.rectTransform.sizeDelta.y/2);
		}

		m_activeName.Add(instance_);
		UpdatePosition(instance_, go);
		
		instance_.AddVisibilityState(InfobarObject.InfobarState.NameVisible);
		return instance_;
	}

	/// <summary>
	/// The single release point for the state-based hide methods. Only when none of the
	/// InfobarState values is set does it unmap go, reset life, marker, progress and name visuals,
	/// and move the bar from m_activeBar to m_deactiveBar. A null go, as passed by CreateBar, skips
	/// the dictionary.
	/// </summary>
	void HideComponent(InfobarObject obj_bar, GameObject go)
	{
		var checkActive = false;
		// Iterating every enum value means a state added to the enum later is counted without
		// changes here.
		foreach (InfobarObject.InfobarState val in System.Enum.GetValues(typeof(InfobarObject.InfobarState)))
		{
			if(obj_bar.IsSetVisibilityState(val)) checkActive = true;
		}
		if(!checkActive)
		{
			if (go != null) m_objects_novySystem.Remove(go);
			obj_bar.VisibilityState();
			m_activeBar.Remove(obj_bar);
			m_deactiveBar.AddLast(obj_bar);
			m_activeName.Remove(obj_bar);
			
			obj_bar.owerHeadBar.lifebar.GetComponent<GuiLife>().actor = null;
			obj_bar.owerHeadBar.lifebar.GetComponent<GuiLife>().Reset(1, 1);
			obj_bar.owerHeadBar.questMarker.gameObject.SetActive(false);
			
			obj_bar.owerHeadBar.visibleLife = false;
			obj_bar.owerHeadBar.progressBarGamepad.gameObject.SetActive(false);
			obj_bar.owerHeadBar.progressBarKeyboard.gameObject.SetActive(false);
			
			obj_bar.owner.SetActive(false);
			obj_bar.owerHeadBar.gamepadButtonAndNameArea.gameObject.SetActive(false);
			obj_bar.owerHeadBar.gamepadButtonImage.gameObject.SetActive(false);
			obj_bar.owerHeadBar.nameAreaRect.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Hides the name visuals when go has a bar, then removes NameVisible and tries to release the
	/// bar. The bar only returns to the pool if no other state, such as health, bark, marker or
	/// text, is still set.
	/// </summary>
	public void HideName(GameObject go)
	{
		InfobarObject instance_ = null;
		if (m_objects_novySystem.TryGetValue (go, out instance_))
		{
			HideComponent(instance_, go);
			instance_.owerHeadBar.nameArea.SetActive(false);
			instance_.owerHeadBar.gamepadButtonAndNameArea.SetActive(false);
		}
		
		
		if (instance_ != null)
		{
			instance_.RemoveVisibilityState(InfobarObject.InfobarState.NameVisible);
			HideComponent (instance_, go);
		}
	}

	/// <summary>
	/// Reports whether the actor's bar shows at least one RPG effect. An actor without a bar
	/// reports false.
	/// </summary>
	public bool HasActiveRpgEffects(Actor actor)
	{
		InfobarObject instance_ = null;
		
		if (!m_objects_novySystem.TryGetValue (actor.gameObject, out instance_))
			return false;
		return instance_.owerHeadBar.rpgEffects.countVisibleEffects != 0;
	}

	/// <summary>
	/// Returns null when the actor has enableTopBar off or no bar is free. With show false or
	/// health bars disabled in options, the bar is still assigned and HealtVisible is still set,
	/// but the life display stays hidden.
	/// </summary>
	public InfobarObject SetVisibleHealthBar(Actor actor, bool show=true, bool fastProgress=false)
	{
		if(!actor.enableTopBar) return null;

		InfobarObject instance_ = ReassignedBar(actor.gameObject);
		if (instance_ == null)
			return null;
		instance_.owner.SetActive(true);

		if (!show || !GameplayOptions.Instance.hpBarEnabled)
		{
			instance_.owerHeadBar.visibleLife = false;
		}
		else
		{
			instance_.owerHeadBar.visibleLife = true;
			actor.RegisterGUIElement();
		
			// Life
			if (instance_.owerHeadBar.lifebar.GetComponent<GuiLife>().actor != actor)
			{
				// The life and shield bars are only re-initialised when bound to a different
				// actor, so calling this again for the same actor keeps the current fill.
				// fastProgress binds through SetActor instead of the plain field assignment.
				instance_.owerHeadBar.lifebar.GetComponent<GuiLife>().Reset(actor.life / actor.maximumLife, actor.maximumLife);
				if(fastProgress){
					instance_.owerHeadBar.lifebar.GetComponent<GuiLife>().SetActor(actor);
				}else{
					instance_.owerHeadBar.lifebar.GetComponent<GuiLife>().actor = actor;
				}
				instance_.owerHeadBar.lifebar.GetComponent<GuiLife>().CallUpdate();
			}
			else
				instance_.owerHeadBar.lifebar.GetComponent<GuiLife>().actor = actor;
		
			// Shield
			if (instance_.owerHeadBar.shieldbar.GetComponent<GuiLife>().actor != actor)
			{
				// Without an active shield, the shield bar is reset to empty.
				if (actor.isShieldActive)
					instance_.owerHeadBar.shieldbar.GetComponent<GuiLife>().Reset(actor.shield / actor.maximumShield, actor.shield);
				else
					instance_.owerHeadBar.shieldbar.GetComponent<GuiLife>().Reset(0, 0);
				if(fastProgress){
					instance_.owerHeadBar.shieldbar.GetComponent<GuiLife>().SetActor(actor);
				}else{
					instance_.owerHeadBar.shieldbar.GetComponent<GuiLife>().actor = actor;
				}
				instance_.owerHeadBar.shieldbar.GetComponent<GuiLife>().CallUpdate();
			}
			else
				instance_.owerHeadBar.shieldbar.GetComponent<GuiLife>().actor = actor;

			// MakeHostile sets the default sprite first, and MakeAlly then overrides it for allied
			// AI. Swapping the two calls would leave allies with the hostile sprite.
			MakeHostile(actor);

			// The controlled player's bar never shows the effect panel. Other RPGActors get theirs
			// selected, and any other actor has it hidden.
			if (actor != Game.player)
			{
				if (actor as RPGActor)
				{
					instance_.owerHeadBar.rpgEffects.gameObject.SetActive(true);
					instance_.owerHeadBar.rpgEffects.SelectActor(actor as RPGActor);
				}
				else
					instance_.owerHeadBar.rpgEffects.gameObject.SetActive(false);
				
			}
			else
				instance_.owerHeadBar.rpgEffects.DeselectActor();

			AIController ai = actor as AIController;
			if(ai != null)
			{
				if(ai.ally)
					MakeAlly(actor);
			}
		}

		// Places the bar at once instead of waiting for the next Update.
		UpdateInfobar(actor.gameObject);
		
		instance_.AddVisibilityState(InfobarObject.InfobarState.HealtVisible);
		return instance_;
	}

	public void HideHealtBar(Actor actor)
	{
		if (!actor || !actor.gameObject)
		{
			Debug.LogError("[InfobarController] : HideLifeBar method recieve actor: " + actor);
			return;
		}

		InfobarObject instance_ = null;
		if (!m_objects_novySystem.TryGetValue (actor.gameObject, out instance_)) 
			return;

		// unregister actor
		if (instance_ != null && !instance_.owerHeadBar.visibleLife && !instance_.IsSetVisibilityState(InfobarObject.InfobarState.HealtVisible))
			return;
		// UnregisterGuiElement is only called when the life display was on, pairing the
		// RegisterGUIElement made when it was turned on. Bars showing neither life nor
		// HealtVisible are left alone.
		if (instance_.owerHeadBar.visibleLife)
			actor.UnregisterGuiElement();

		instance_.owerHeadBar.visibleLife = false;
		instance_.RemoveVisibilityState(InfobarObject.InfobarState.HealtVisible);
		HideComponent(instance_, actor.gameObject);
	}
	
	/// <summary>
	/// Refills the life bar to full, but only if it is still bound to an actor.
	/// </summary>
	public void ResetHealtBar(Actor actor)
	{
		InfobarObject instance_ = null;
		if (!m_objects_novySystem.TryGetValue (actor.gameObject, out instance_)) 
			return;

		if (instance_.owerHeadBar.lifebar.GetComponent<GuiLife>().actor)
			instance_.owerHeadBar.lifebar.GetComponent<GuiLife>().Reset(1, 1);
	}
	
	/// <summary>
	/// Returns true only when a bark starts now. If one is already playing, the new bark is queued
	/// (when canQueueBark) and false is returned. While the GUI is hidden outside cutscene mode
	/// nothing is shown, although a bar has already been assigned.
	/// </summary>
	public bool ShowBarkBar(Actor actor, int textID, float duration = 1f, bool visibleSideMessage = false, Queue<GuiBark.BarkInfo> queueBark = null, bool canQueueBark = true, bool showPortrait=true)
	{			
		InfobarObject instance_ = ReassignedBar(actor.gameObject);
		if (instance_ == null) return false;
		
		if (instance_.owerHeadBar.barkBar.gameObject.activeSelf)
		{
			if (canQueueBark)
				instance_.owerHeadBar.barkBar.EnqueueBark(actor, textID, duration, visibleSideMessage);
			return false;
		}
		
		// A queue carried over from elsewhere is loaded before the new bark starts.
		if (queueBark != null && queueBark.Count > 0)
		{
			instance_.owerHeadBar.barkBar.RequeueBark(queueBark);
		}

		// Cutscene mode lets barks through even while the GUI is hidden.
		bool isCutsceneMode = (Game.Instance.isometricCamera && Game.Instance.isometricCamera.isCutsceneMode);
		if (GuiMain.Instance && GuiMain.Instance.GuiHide && !isCutsceneMode)
			return false;

		instance_.owner.SetActive(true);
		instance_.owerHeadBar.barkBar.gameObject.SetActive(true);
		instance_.owerHeadBar.barkBar.duration = duration;
		instance_.owerHeadBar.barkBar.currentBark = new GuiBark.BarkInfo(actor, textID, duration, visibleSideMessage);

		instance_.owerHeadBar.barkBar.ActivateBark(actor);
		
		SetBarkBar(actor, textID, visibleSideMessage, instance_, showPortrait);
		
		return true;
	}	

	private void SetBarkBar(Actor actor, int textID, bool visibleSideMessage, InfobarObject obj_bar, bool showPortrait)
	{
		// if subtitles enabled show bark bar
		if (GameplayOptions.Instance ? GameplayOptions.Instance.subtitles : true)
		{
			// With subtitles on, or when GameplayOptions does not exist, the portrait is shown
			// only if a matching sprite exists and showPortrait is true.
			Sprite sprite = getBarkCharacterSprite (textID);
			obj_bar.owerHeadBar.portret.enabled = false;
			obj_bar.owerHeadBar.potretArea.SetActive(false);
			if (sprite != null && showPortrait)
			{
				obj_bar.owerHeadBar.portret.enabled = true;
				obj_bar.owerHeadBar.portret.sprite = sprite;
				obj_bar.owerHeadBar.potretArea.SetActive (true);
			}

			actor.RegisterGUIElement();

			var text = obj_bar.owerHeadBar.barkBar.GetComponentInChildren<Text>();
			text.text = GFLanguageManager.GetTextValue(textID);

			float shiftY = 0;
			// When the name area is visible, the bark is raised 35 units above its current local y
			// so it clears the name.
			if (obj_bar.owerHeadBar.nameAreaRect && obj_bar.owerHeadBar.nameAreaRect.gameObject.activeSelf)
				shiftY = 35;

			obj_bar.owerHeadBar.barkBar.transform.localPosition = new Vector2(obj_bar.owerHeadBar.barkBar.transform.localPosition.x, obj_bar.owerHeadBar.barkBar.transform.localPosition.y + shiftY);

			UpdateInfobar(actor.gameObject);
		}
		// if subtitles disabled hide bark bar
		else
		{
			// With subtitles off, the bark object stays active but its background image and text
			// are disabled.
			obj_bar.owerHeadBar.potretArea.SetActive(false);
			obj_bar.owerHeadBar.portret.enabled = false;
			obj_bar.owerHeadBar.barkBar.barkFeadeable.GetComponent<Image>().enabled = false;
			obj_bar.owerHeadBar.barkBar.GetComponentInChildren<Text>().enabled = false;
		}
		
		// The speaker name for the side message is replaced by the loaded profile's name for the
		// generic player names and for any PlayerController speaker.
		string sideName = GFLanguageManager.GetActorTextValue(textID);
		if (sideName == "Warrior" || sideName == "Shieldmaiden")
        {
            if (VikingSerialization.IsSaveDataLoaded())
			    sideName = VikingSerialization.currentProfile.name;
		}
		// quick hack
		PlayerController controller = actor as PlayerController;
		if (controller != null)
        {
            if (VikingSerialization.IsSaveDataLoaded())
                sideName = VikingSerialization.currentProfile.name;
		}

		// slide bark message
		if (visibleSideMessage)
            GuiScreenCaption.Instance.DisplaySideMessage(string.Format("{0}: {1}", Utils.Color(sideName, new Color32(255, 209, 97, 255)), GFLanguageManager.GetTextValue(textID)), true);

		// BarkVisible is set whether or not subtitles are on, so HideBarkBar must still be called
		// to release the bar.
		obj_bar.AddVisibilityState(InfobarObject.InfobarState.BarkVisible);
	}

	/// <summary>
	/// Uses ReassignedBar, so for an actor with no bar one is taken from the pool. HideComponent
	/// then returns it if no state is set.
	/// </summary>
	public void HideBarkBar(Actor actor)
	{
		if (actor == null)
			return;

		InfobarObject instance_ = ReassignedBar (actor.gameObject);
		if (instance_ == null) return;

		instance_.owerHeadBar.barkBar.currentBark = null;

		instance_.owerHeadBar.barkBar.gameObject.SetActive(false);
		
		instance_.RemoveVisibilityState(InfobarObject.InfobarState.BarkVisible);
		HideComponent(instance_, actor.gameObject);
	}

	/// <summary>
	/// Moves a bark that is playing over the old player onto the new player's bar. The new bar and
	/// bark object are activated before MoveBarkTo, the text and portrait are rebuilt with the side
	/// message off, and only then is the old bar's bark hidden.
	/// </summary>
	public void OnPlayerChangedReassignBark (PlayerController oldPlayer, PlayerController newPlayer)
	{
		if (!oldPlayer || !newPlayer) return;

		InfobarObject instance_old_ = ReassignedBar (oldPlayer.gameObject);
		InfobarObject instance_new_ = ReassignedBar (newPlayer.gameObject);

		if (instance_old_.owerHeadBar.barkBar.gameObject.activeSelf)
		{
            instance_new_.owner.SetActive(true);
			instance_new_.owerHeadBar.barkBar.gameObject.SetActive(true);
			instance_new_.owerHeadBar.barkBar.barkActor = newPlayer;
			instance_old_.owerHeadBar.barkBar.MoveBarkTo(instance_new_.owerHeadBar.barkBar);

			if (instance_new_.owerHeadBar.barkBar.currentBark != null)
			{
				SetBarkBar(newPlayer, instance_new_.owerHeadBar.barkBar.currentBark.textID, false, instance_new_, true);
			}
			HideBarkBar(oldPlayer);
		}
	}

	public bool IsActiveBar(Actor actor)
	{
		return false;
	}

	public void ShowRotationButton(Actor actor, 
	                               GamepadButton.ButtonType button1Type = GamepadButton.ButtonType.None, int button1TextId = -1,
	                               GamepadButton.ButtonType button2Type = GamepadButton.ButtonType.None, int button2TextId = -1,
	                               GamepadButton.ButtonType button3Type = GamepadButton.ButtonType.None, int button3TextId = -1) 
	{
	}

	public void ShowProgress(Actor actor, float _progress)
	{
	}

	public void ShowCraftingResourceDescription(Actor actor, string _desc, GuiCraftingResourceDescription.CraftDescriptionColor _color)
	{
	}
	
	public void HideRotationButton() 
	{
	}

	public void HideProgress()
	{
	}

	public void HideCraftingResourceDescription()
	{
	}
	
	/// <summary>
	/// Shows the interaction area over an actor. When the actor has a display name key other than
	/// -1, the name is sized like in ShowName and the quest marker is raised to y 45; otherwise the
	/// marker sits at 0. It also hands the bar's progress bar to actor.interactProgressBar and sets
	/// ButtonVisible.
	/// </summary>
	public void ShowButtonGamepad(Actor actor)
	{	
		InfobarObject instance_ = ReassignedBar(actor.gameObject);
		if (instance_ == null)
			return;

		instance_.owner.SetActive(true);
		
		// hide name
		instance_.owerHeadBar.nameAreaRect.gameObject.SetActive(false);
		
		var marker = instance_.owerHeadBar.questMarker.GetComponent<RectTransform>();
		
		marker.anchoredPosition = new Vector2(marker.anchoredPosition.x, 0);
		
		if (instance_.owerHeadBar.nameAreaRect && actor.displayName._key != -1)
		{
			instance_.owerHeadBar.nameAreaRect.gameObject.SetActive (true);
			float ImgSideOffset = 30;
			var changer = instance_.owerHeadBar.nameAreaText.GetComponent<GlobalTextChanger>();
			if (changer != null)
				changer.ResetText();

			instance_.owerHeadBar.nameAreaText.text = actor.displayName.text;
			
			var textContent = new GUIContent(actor.displayName.text);
			GUIStyle buttonStyle = new GUIStyle();
			buttonStyle.font = instance_.owerHeadBar.nameAreaText.font;
			buttonStyle.fontSize = instance_.owerHeadBar.nameAreaText.fontSize;
			buttonStyle.fontStyle = instance_.owerHeadBar.nameAreaText.fontStyle;
			
			Vector2 textSize;
			if (GFLanguageManager.language == "zhs" || GFLanguageManager.language == "kor" || GFLanguageManager.language == "zho" || GFLanguageManager.language == "jpn")
				textSize = buttonStyle.CalcSize(textContent)/2.7f;
			else
				textSize = buttonStyle.CalcSize(textContent)/1.3f;
			var img = instance_.owerHeadBar.nameAreaRect.gameObject.GetComponent<Image>();
			img.rectTransform.sizeDelta = new Vector2((textSize.x + ImgSideOffset), img.rectTransform.sizeDelta.y);
			
			instance_.owerHeadBar.nameAreaRect.localPosition = new Vector3(-((textSize.x+ImgSideOffset)/2), instance_.owerHeadBar.nameAreaRect.localPosition.y, instance_.owerHeadBar.nameAreaRect.localPosition.z);
			
			marker.anchoredPosition = new Vector2(marker.anchoredPosition.x, 45);
			
		}
		
		// Registers the GUI element only when the area goes from hidden to shown, so repeated
		// calls register once. This matches the single unregister in HideButtonGamepad.
		if (!instance_.owerHeadBar.gamepadButtonAndNameArea.gameObject.activeSelf)
		{
			actor.RegisterGUIElement();
		}
		
		// The gamepad icon appears only when the last input came from something other than
		// keyboard and mouse, and for objects or AI only when their interactionUI flag allows it.
		var showGamepad = VInput.lastActiveDevice != VInput.InputDevice.KeyboardMouse;
		if (actor is ObjectController)
		{
			showGamepad = showGamepad && (actor as ObjectController).interactionUI;
		}
		else if (actor is AIController)
		{
			showGamepad = showGamepad && (actor as AIController).interactionUI;
		}
		instance_.owerHeadBar.gamepadButtonAndNameArea.gameObject.SetActive(true);
		
		instance_.owerHeadBar.gamepadButtonImage.gameObject.SetActive(showGamepad);

		if(showGamepad)
			instance_.owerHeadBar.gamepadButtonImage.ScaleIn(0.35f, 0.0f, 1.5f, 0.8f, 1);

		m_activeButton.Add(instance_);
		
		UpdateInfobar(actor.gameObject);

		actor.interactProgressBar = instance_.owerHeadBar.GetProgressBar();
		
		instance_.AddVisibilityState(InfobarObject.InfobarState.ButtonVisible);
	}
	
	/// <summary>
	/// Hides the interaction area on every bar in m_activeButton. For each bar it clears
	/// ButtonVisible and tries to release the bar once for each object mapped to it, then empties
	/// the list.
	/// </summary>
	public void HideButtonGamepad()
	{	
		for (int i = 0; i < m_activeButton.Count; i++)
		{
			InfobarObject obj_bar = m_activeButton[i];
			if (obj_bar.owerHeadBar)
			{
				Actor actor = obj_bar.owerHeadBar.gamepadButtonAndNameArea.gameObject.GetComponent<Actor>();
				if (obj_bar.owerHeadBar.gamepadButtonAndNameArea.gameObject.activeSelf && actor)
				{
					actor.UnregisterGuiElement();
				}
				
				var marker = obj_bar.owerHeadBar.questMarker.GetComponent<RectTransform>();
				if (marker)
				{
					marker.anchoredPosition = new Vector2(0,0);
				}
				
				//unregistered game objects
				List<GameObject> unregisteredActors = new List<GameObject>();
				// Keys are collected first because HideComponent may remove them from
				// m_objects_novySystem, and removing during this foreach would throw.
				foreach (var instance in m_objects_novySystem)
				{
					if (instance.Value == obj_bar)
					{
						unregisteredActors.Add(instance.Key);
					}
				}

				foreach (var actor_go in unregisteredActors)
				{
					obj_bar.RemoveVisibilityState(InfobarObject.InfobarState.ButtonVisible);
					HideComponent(obj_bar, actor_go);
				}
				
				obj_bar.owerHeadBar.gamepadButtonAndNameArea.gameObject.SetActive(false);
			}
		}
		
		m_activeButton.Clear();
	}
    /// <summary>
    /// While the actor's GameObject is inactive, the bar owner stays hidden but the marker state is
    /// still recorded. The GUI element is registered only when the marker goes from hidden to
    /// shown, and go is remembered in m_activeQuest for CheckQuestMarker.
    /// </summary>
    public void ShowQuestMarker(GameObject go)
	{
		InfobarObject instance_ = null;
		instance_ = ReassignedBar (go);
        if (instance_ == null)
            return;

		if(instance_.actor && !instance_.actor.gameObject.activeSelf)
			instance_.owner.SetActive(false);
		else
			instance_.owner.SetActive(true);
		
		if (!instance_.owerHeadBar.questMarker.gameObject.activeSelf)
		{
			var actor = go.GetComponent<Actor>();
			if (actor)
			{
				actor.RegisterGUIElement();
			}

		}
		
		var animator = instance_.owerHeadBar.questMarker.GetComponent<Animator>();
		animator.runtimeAnimatorController = questMarkerAnimator;
		instance_.owerHeadBar.questMarker.gameObject.SetActive(true);
		instance_.AddVisibilityState(InfobarObject.InfobarState.QuestMarkerVisible);
		if(!m_activeQuest.Contains(go))
			m_activeQuest.Add(go);
		
		UpdateInfobar(go);
	}

    /// <summary>
    /// An object without a bar is simply forgotten from m_activeQuest. Otherwise the element is
    /// unregistered only if the marker was visible, mirroring ShowQuestMarker.
    /// </summary>
    public void HideQuestMarker(GameObject go)
	{	
		InfobarObject instance_ = null;
		if(!m_objects_novySystem.TryGetValue (go, out instance_)) 
		{
			m_activeQuest.Remove(go);
			return;
		}
			

		if (instance_.owerHeadBar.questMarker.gameObject.activeSelf)
		{
			var actor = go.GetComponent<Actor>();
			if (actor)
			{
				actor.UnregisterGuiElement();
			}
		}
		instance_.RemoveVisibilityState(InfobarObject.InfobarState.QuestMarkerVisible);
		instance_.owerHeadBar.questMarker.gameObject.SetActive(false);
		m_activeQuest.Remove(go);
		HideComponent(instance_, go);
	}

    /// <summary>
    /// Reuses the quest-marker object with a caller-supplied sprite, size (50x50 by default) and
    /// animator, where null clears the animator. The marker sits at y 35 when the name area is
    /// visible and at 0 otherwise. It is not added to m_activeQuest, so CheckQuestMarker does not
    /// restore it.
    /// </summary>
    public void ShowMarker(GameObject go, Sprite markerSprite, float otherMarkerScaleX = 50.0f, float otherMarkerScaleY = 50.0f, RuntimeAnimatorController markerAnimator = null)
    {
        InfobarObject instance_ = null;
        instance_ = ReassignedBar(go);
        if (instance_ == null)
            return;

        if (instance_.actor && !instance_.actor.gameObject.activeSelf)
            instance_.owner.SetActive(false);
        else
            instance_.owner.SetActive(true);

        if (!instance_.owerHeadBar.questMarker.gameObject.activeSelf)
        {
            var actor = go.GetComponent<Actor>();
            if (actor)
            {
                actor.RegisterGUIElement();
            }
        }

        var questMarkerRectTransform = instance_.owerHeadBar.questMarker.gameObject.GetComponent<RectTransform>();
        var animator = instance_.owerHeadBar.questMarker.GetComponent<Animator>();
        animator.runtimeAnimatorController = markerAnimator;
        var markerImage = instance_.owerHeadBar.questMarker.gameObject.GetComponent<Image>();
        markerImage.sprite = markerSprite;
        questMarkerRectTransform.sizeDelta = new Vector2(otherMarkerScaleX, otherMarkerScaleY);
        instance_.owerHeadBar.questMarker.gameObject.SetActive(true);

        float shiftY = 0;
        if (instance_.owerHeadBar.nameAreaRect && instance_.owerHeadBar.nameAreaRect.gameObject.activeSelf)
            shiftY = 35;

        var marker = instance_.owerHeadBar.questMarker.GetComponent<RectTransform>();
        marker.anchoredPosition = new Vector2 (marker.anchoredPosition.x, shiftY);

        instance_.AddVisibilityState(InfobarObject.InfobarState.MarkerVisible);
    }

    /// <summary>
    /// Mirrors ShowMarker. Both marker states share one object, so this deactivates it whether or
    /// not QuestMarkerVisible is also set.
    /// </summary>
    public void HideMarker(GameObject go)
    {
        InfobarObject instance_ = null;
        if (!m_objects_novySystem.TryGetValue(go, out instance_))
        {
            return;
        }


        if (instance_.owerHeadBar.questMarker.gameObject.activeSelf)
        {
            var actor = go.GetComponent<Actor>();
            if (actor)
            {
                actor.UnregisterGuiElement();
            }
        }
        instance_.owerHeadBar.questMarker.gameObject.SetActive(false);
        instance_.RemoveVisibilityState(InfobarObject.InfobarState.MarkerVisible);
        HideComponent(instance_, go);
    }
	
	/// <summary>
	/// Does nothing unless save data is loaded and damage numbers are enabled. A pooled text is
	/// used when available, otherwise a new one is instantiated. The text is tracked both in the
	/// bar's activeText and in m_activeText, and TextVisible is set on the bar.
	/// </summary>
	public void AddInfobarText(Actor actor, string valueText, GuiInfoBarText.TextType typeText = GuiInfoBarText.TextType.Damage, bool isCritical=false, RPGActor.ElementType elementType = RPGActor.ElementType.Blunt, Item item=null)
	{
		if (!VikingSerialization.IsSaveDataLoaded() || !VikingSerialization.currentProfile.settings.damageNumbersEnabled)
			return;
		var color = Utils.Colors.GetInfobarTextColor(actor, typeText, elementType, item);
		// Resetting before use keeps the index in 0..2. The fourth call sees 3, resets to 0, uses
		// m_xPosition[0] and leaves the counter at 1.
		if (m_counterPosition >= 3)
			m_counterPosition = 0;
		
        InfobarObject infobar_obj = null;
		infobar_obj = ReassignedBar(actor.gameObject);
        if (infobar_obj == null)
            return;

		infobar_obj.owner.SetActive(true);

		GameObject newTextBar = null;
		var node = m_deactiveText.First;
		if (node == null)
		{
			newTextBar = Object.Instantiate(infobar_obj.owerHeadBar.textbar, new Vector3(0f, 20f, 0), Quaternion.identity) as GameObject;
		}
		else
		{
			newTextBar = node.Value;
			m_deactiveText.Remove (node);
		}
		
		if (newTextBar == null)
			return;


		newTextBar.SetActive(true);
		newTextBar.transform.SetParent(infobar_obj.owner.transform,false);
		
		string strText = string.Empty;
		// Heal values get a leading plus, so "12" becomes "+12".
		if (typeText == GuiInfoBarText.TextType.Heal)
			strText = "+";
		strText += valueText;

		var newTextBarRectTransform = newTextBar.GetComponent<RectTransform>();
		var newBarRtTransform = infobar_obj.recTrans;
		// The text's width is matched to the bar, and its height is kept.
		newTextBarRectTransform.sizeDelta = new Vector2(newBarRtTransform.sizeDelta.x, newTextBarRectTransform.sizeDelta.y);
		
		
		newTextBar.GetComponent<Text>().text = strText;
		var guiInfoBarText = newTextBar.GetComponent<GuiInfoBarText>();

		guiInfoBarText.SetProperty(m_xPosition[m_counterPosition], typeText, color);
        guiInfoBarText.assigneActor = actor;
		
		infobar_obj.owerHeadBar.activeText.AddLast(newTextBar);
		
		m_activeText.AddLast(newTextBar);

		m_counterPosition++;

		// The animator only runs for critical hits, which fire the "isCritical" trigger.
		guiInfoBarText.animator.enabled = false;

		if (isCritical)
		{
			guiInfoBarText.animator.enabled = true;
			guiInfoBarText.animator.SetTrigger("isCritical");
		}
		UpdatePosition (infobar_obj, actor.gameObject);
		
		infobar_obj.AddVisibilityState (InfobarObject.InfobarState.TextVisible);
	}

	/// <summary>
	/// Returns a text to the pool and drops it from both tracking lists. When the bar has no texts
	/// left, TextVisible is cleared, but HideComponent is not called, so the bar stays assigned
	/// until another hide releases it.
	/// </summary>
	public void DeactiveTextBar(Actor actor, GameObject textBar)
	{
        InfobarObject infobar_obj = null;
        infobar_obj = ReassignedBar(actor.gameObject);
        if (infobar_obj == null)
            return;

		textBar.SetActive(false);
		LinkedListNode<GameObject> node = infobar_obj.owerHeadBar.activeText.Find(textBar);
		infobar_obj.owerHeadBar.activeText.Remove(node);
		node = m_activeText.Find(textBar);
		m_activeText.Remove(node);
		m_deactiveText.AddLast(node);


		if(infobar_obj.owerHeadBar.activeText.Count == 0)
		{
			infobar_obj.RemoveVisibilityState(InfobarObject.InfobarState.TextVisible);
		}
	}

	public void DeactiveAllTexBar(Actor actor)
	{
		InfobarObject infobar_obj = null;
		infobar_obj = ReassignedBar (actor.gameObject);
        if (infobar_obj == null)
            return;

		// Works on a copy because DeactiveTextBar removes entries from activeText during the loop.
		List<GameObject> actActiveText = new List<GameObject>();
		actActiveText.AddRange(infobar_obj.owerHeadBar.activeText);

		foreach(var newText in actActiveText)
		{
			DeactiveTextBar(actor, newText);
		}
	}

	/// <summary>
	/// Only deactivates the bar objects. Mappings and states stay, so Update keeps positioning them
	/// and the next Show call reactivates them.
	/// </summary>
	public void DeactiveAllBar()
	{
		foreach (var obj_bar in m_objects_novySystem) 
			obj_bar.Value.owner.SetActive(false);
	}

	/// <summary>
	/// Releases go's bar regardless of which states are set. It drops any pending delay entry,
	/// returns its texts to the pool, resets life, marker and button visuals, unmaps the object and
	/// pools the bar. m_activeQuest is not changed.
	/// </summary>
	public void HideOwnerBar(GameObject go)
	{	
		InfobarObject instance_ = null;
		if (m_objects_novySystem.TryGetValue(go, out instance_) && instance_ != null) {
			ActorHealthBarDelay actorDelay = null;
			foreach (var currentDelay in actorDelayQueue) {
				if (currentDelay.actor == go) {
					actorDelay = currentDelay;
					break;
				}
			}
			if (actorDelay != null) {
				actorDelayQueue.Remove (actorDelay);
			}

			Actor actor = go.GetComponent<Actor> ();
			if (actor) {
				DeactiveAllTexBar (actor);
			}
			
			instance_.owerHeadBar.visibleLife = false;
			instance_.owerHeadBar.lifebar.GetComponent<GuiLife> ().actor = null;
			instance_.owerHeadBar.lifebar.GetComponent<GuiLife> ().Reset (1, 1);
			instance_.owerHeadBar.questMarker.SetActive (false);
			instance_.owerHeadBar.gamepadButtonAndNameArea.gameObject.SetActive (false);
			
			instance_.VisibilityState ();
			m_activeBar.Remove (instance_);
			m_deactiveBar.AddLast (instance_);
			m_objects_novySystem.Remove (go);
			instance_.owner.SetActive (false);
		}
	}

	/// <summary>
	/// The delay runs as a coroutine on this component, so it stops if this GameObject is disabled
	/// or destroyed first.
	/// </summary>
	public void DeleteBarDelayed (Actor actor, float delay)
	{
		StartCoroutine (DeleteDelayed (actor, delay));
	}

    /// <summary>
    /// Like HideOwnerBar, except that the bar's floating texts are moved under the player's bar
    /// rather than pooled, so they stay visible, and the bar's own activeText list is simply
    /// cleared.
    /// </summary>
    public void DeleteBar(GameObject go)
	{
		InfobarObject instance_ = null;
		if (!m_objects_novySystem.TryGetValue (go, out instance_)) return;

		var textBars = instance_.owerHeadBar.GetComponentsInChildren<GuiInfoBarText>(true);
		for(int i = 0; i < textBars.Length; i++)
		{
			ReparentTextBar(textBars[i].gameObject);
		}

		instance_.owerHeadBar.visibleLife = false;
		instance_.owerHeadBar.lifebar.GetComponent<GuiLife>().actor = null;
		instance_.owerHeadBar.lifebar.GetComponent<GuiLife>().Reset(1, 1);
		instance_.owerHeadBar.questMarker.SetActive(false);
		instance_.owerHeadBar.gamepadButtonAndNameArea.gameObject.SetActive(false);
		instance_.VisibilityState();
		m_activeBar.Remove (instance_);
		m_deactiveBar.AddLast (instance_);
		m_objects_novySystem.Remove(go);
		instance_.owerHeadBar.activeText.Clear();
		instance_.owner.SetActive(false);
	}
	
	/// <summary>
	/// Selection handler. When the selection changes, the player's current target and the previous
	/// actor lose their outline and a previous ObjectController is deselected. A new actor gets an
	/// outline and, if allowed, the interaction button; a null selection hides the button.
	/// Re-selecting the same actor only stores it again.
	/// </summary>
	public void SetActor(Actor selectActor, bool force=false)
	{
		if (selectActor != _lastSetActor)
		{
			if(Game.Instance != null && Game.player != null && Game.player.target) Game.player.target.SetOutline(false);
			if (_lastSetActor)
			{
				ObjectController oc = _lastSetActor as ObjectController;	// hack
				if (oc)
					oc.OnSelect (false);
				_lastSetActor.SetOutline(false);
			}
		}
		
		if (selectActor)
		{
			if (_lastSetActor != selectActor)
			{
				selectActor.SetOutline(true);
			
				// Equivalent to enableTopBar || enableOverheadBar.
				bool activeGamepadButton = selectActor.enableTopBar ? true : selectActor.enableOverheadBar;
				if (activeGamepadButton)
				{
					// Objects show the button only when CheckDestroyable reports false, NPCs
					// always do, and every other actor type does not.
					switch (selectActor.type)
					{
					case Actor.ActorType.Object :
						ObjectController objectController = selectActor as ObjectController;
						activeGamepadButton = !objectController.CheckDestroyable();

						ObjectController oc = _lastSetActor as ObjectController;
						if (oc)
							oc.OnSelect (false);
						objectController.OnSelect(true);
						break;
					case Actor.ActorType.NPC:
						break;
					default:
						activeGamepadButton = false;
						break;
					}
				}
				
				if (activeGamepadButton)
				{
					// The button is hidden first so only one bar shows it at a time.
					HideButtonGamepad();
					ShowButtonGamepad(selectActor);
				}
				else
				{
					HideButtonGamepad();
				}
			}
		}
		else
		{
			HideButtonGamepad();	
		}

		_lastSetActor = selectActor;
	}

    /// <summary>
    /// Keeps the shown item names in step with the selection. Example: with A and B cached and [B,
    /// C] selected, A is hidden and uncached, B is left as is, and C is shown and cached. With
    /// guiEnable false or a null list, every cached name is hidden and all active names are turned
    /// off.
    /// </summary>
    public void SetItems(List<IItem> selectItems, bool guiEnable)
    {
        string strCount = string.Empty;
        ItemResource itemRecource = null;
        if (guiEnable && selectItems != null)
        {
            // Returns early when nothing is selected and nothing is shown.
            if (selectItems.Count == 0 && m_cachedItems != null && m_cachedItems.Count == 0)
                return;

            // 1 get all cache
            foreach (KeyValuePair<IItem, CachedItem> pair in m_cachedItems)
            {
                // Every cached entry starts as a removal candidate. Entries still selected are
                // taken off the list in the loop below.
                if (pair.Key != null)
                    m_cachedToRemoveItems.Add(pair.Value);
            }

            for (int i = 0; i < selectItems.Count; i++)
            {
                IItem item = selectItems[i];
                CachedItem existingCeachedItem = null;
                if (m_cachedItems.TryGetValue(item, out existingCeachedItem))
                {
                    m_cachedToRemoveItems.Remove(existingCeachedItem);
                    continue;
                }
                
                strCount = string.Empty;

                itemRecource = item.GetComponent<ItemResource>();
                // A count prefix is added only for stacks larger than one, so three of an item
                // named X shows as "3 X".
                if (itemRecource && itemRecource.count > 1)
                    strCount = "" + itemRecource.count + " ";

                strCount = strCount + item.itemName.text;

                InfobarObject barObject = ShowName(item, Utils.Color(strCount, Utils.Colors.GetColors(item.itemRarity)));
                // An item is cached only if ShowName returned a bar, so a failed show is retried
                // on the next call.
                if (barObject != null)
                {
                    m_cachedItems.Add(item, new CachedItem(item, barObject));
                }
            }

            // 2 get non-cecked and hide
            for (int i = 0; i < m_cachedToRemoveItems.Count; i++)
            {
                // Whatever is still a candidate was not selected this time.
                HideName(m_cachedToRemoveItems[i].item.gameObject);
                m_cachedItems.Remove(m_cachedToRemoveItems[i].item);
            }
            m_cachedToRemoveItems.Clear();
        }
        else
        {
            foreach (KeyValuePair<IItem, CachedItem> pair in m_cachedItems)
            {
                if (pair.Key != null)
                    HideName(pair.Key.gameObject);
            }
            m_cachedItems.Clear();
            HideAllActiveNames();
        }
    }

	/// <summary>
	/// Turns off every bar whose name ShowName turned on, without clearing their states or
	/// mappings, and empties m_activeName.
	/// </summary>
	public void HideAllActiveNames ()
	{
		foreach (var bar in m_activeName) {
			if(bar.owner != null)
			{
				bar.owner.SetActive(false);
				bar.owerHeadBar.nameArea.SetActive(false);
			}
			
		}

		m_activeName.Clear ();
	}

	/// <summary>
	/// Fills one puppet slot per required character from GuiResources sprites whose name matches
	/// Utils.GetPlayerSpriteName, then moves the puppet rect under the selected actor's bar.
	/// Nothing changes when no characters are required.
	/// </summary>
	public void ShowAllowedCharacters(Actor selectActor, ObjectController oc)
	{
		var strChars = PlayerManager.GetRequiredChars(oc.allowedCharacters);
		if (strChars != null && strChars.Count > 0)
		{
			string actorSpriteName;
			for (int i = 0; i < strChars.Count; ++i)
			{
				actorSpriteName = Utils.GetPlayerSpriteName(strChars[i]);
				foreach (var sprite in GuiResources.Instance.actors)
				{
					if (sprite.name == actorSpriteName && guiCharArea)
					{
						guiCharArea.requiredPuppets[i].sprite = sprite;
						guiCharArea.requiredPuppets[i].gameObject.SetActive(true);
						break;
					}
				}
			}

			if (requiredPuppetsRect)
			{
				requiredPuppetsRect.SetParent(ReassignedBar(selectActor.gameObject).owerHeadBar.nameAndGamepadRect);
				requiredPuppetsRect.anchoredPosition = new Vector3(0, 5, 0);
			}
		}
	}

	/// <summary>
	/// Shows the quest marker again for objects still listed in m_activeQuest, for example after
	/// HideOwnerBar or DeleteBar released their bar.
	/// </summary>
	public void CheckQuestMarker(GameObject go)
	{	
		if (m_activeQuest.Contains (go))
			ShowQuestMarker (go);
	}

	/*======================= PRIVATE FUNCTION ========================*/
	private InfobarObject ReassignedBar(GameObject go)
	{	
		// Returns go's bar, or moves the first pooled node to m_activeBar and maps it to go. When
		// the pool is empty, CreateBar adds one bar first. Every call also refreshes the bar's
		// actor from go's Actor component, or sets it to null.
		InfobarObject instance_ = null;
		if (!m_objects_novySystem.TryGetValue(go, out instance_)) 
		{
			LinkedListNode<InfobarObject> node = m_deactiveBar.First;
			if (node != null)
			{
				instance_ = node.Value;
				m_deactiveBar.Remove(node);
				m_activeBar.AddLast(node);
				m_objects_novySystem.Add(go, instance_);
			}
			else
			{
				CreateBar();
				node = m_deactiveBar.First;
				if (node != null)
				{
					instance_ = node.Value;
					m_deactiveBar.Remove(node);
					m_activeBar.AddLast(node);
					m_objects_novySystem.Add(go, instance_);
				}
			}
		}


		var act = go.GetComponent<Actor>();
		if (act)
		{
			instance_.actor = act;
		}
		else
			instance_.actor = null;
		
		return instance_;
	}
	
	/// <summary>
	/// Has no effect when the actor has no bar.
	/// </summary>
	private void MakeHostile(Actor actor)
	{
		InfobarObject instance_ = null;
		if (!m_objects_novySystem.TryGetValue (actor.gameObject, out instance_)) 
			return;
		
		instance_.owerHeadBar.lifebar.GetComponent<GuiLife>().SetProgress(normalLifeImg);
	}

	private void MakeAlly(Actor actor)
	{		
		InfobarObject instance_ = null;
		if (!m_objects_novySystem.TryGetValue (actor.gameObject, out instance_)) 
			return;
		
		instance_.owerHeadBar.lifebar.GetComponent<GuiLife>().SetProgress(allyLifeImg);
	}

	/// <summary>
	/// Moves a text under the controlled player's bar. If the player has no bar, the text is left
	/// where it is.
	/// </summary>
	private void ReparentTextBar(GameObject textBar)
	{
		InfobarObject instance_ = null;
		if(!m_objects_novySystem.TryGetValue(Game.player.gameObject, out instance_)) 
			return;
		
		textBar.transform.SetParent (instance_.owner.transform,false);
	}

	/// <summary>
	/// Finds the speaker name for a line, taken from the language manager or, when that reports no
	/// custom actor, from ScriptConfig. It then looks up the loadSprite entry whose name equals it
	/// with spaces removed, so "Ship Captain" matches "ShipCaptain". Returns null when nothing
	/// matches.
	/// </summary>
	private Sprite getBarkCharacterSprite(int textId)
	{
		Sprite sprite = null;
		bool customActorAndUID;
		var factName = GFLanguageManager.GetActorNameValue(textId, out customActorAndUID);
		if (!customActorAndUID) {
			factName = ScriptConfig.DialogueActorNames.ActorNameByID(textId);
		}
		if (factName == null)
			factName = "";

		foreach (var sprt in loadSprite)
		{
			if (sprt.name == factName.Replace(" ",string.Empty))
			{
				sprite = sprt;
				break;
			}
		}

        if (sprite != null)
        {
            return sprite;
        }
		return null;
	}

	/// <summary>
	/// Releases bars whose delay has passed. An entry queued at 10.0 is handled on the first frame
	/// at or after 10.8. After RemoveAt, i is decremented so the next entry, which shifted into
	/// slot i, is not skipped.
	/// </summary>
	private void ActorHealthBarHideDelay()
	{
		if (actorDelayQueue.Count > 0)
		{
			for (int i = 0; i < actorDelayQueue.Count; i++)
			{
				if (actorDelayQueue[i].hideInitTime + m_actorHealthBarHideDelay <= Time.timeSinceLevelLoad)
				{
					GameObject delayedActor = actorDelayQueue[i].actor;
					actorDelayQueue.RemoveAt(i);
					i--;
					HideOwnerBar(delayedActor);
				}
			}
		}
	}

	/// <summary>
	/// After the wait the actor may have been destroyed, which Unity's null check catches.
	/// </summary>
	IEnumerator DeleteDelayed(Actor a, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		if (a)
			DeleteBar(a.gameObject);
	}

	/// <summary>
	/// Actors are anchored to their OverHead body marker. Other objects use their transform
	/// position, and the bar's offsetY is then added to the projected screen y.
	/// </summary>
	protected void _UpdatePosition(InfobarObject obj_bar, GameObject go)
	{
		Vector3 pos;
		
		if (obj_bar.actor) {
			pos = Game.Instance.isometricCamera._WorldToScreenPoint(obj_bar.actor.GetBodyMarker(Actor.BodyMarker.OverHead).position);
		}
		else
		{
			pos = Game.Instance.isometricCamera._WorldToScreenPoint(go.transform.position);
			pos.y += obj_bar.offsetY;
		}
		
		obj_bar.recTrans.position = pos;
	}
	
    /// <summary>
    /// All position updates go through this wrapper.
    /// </summary>
    void UpdatePosition(InfobarObject obj_bar, GameObject go)
	{
        _UpdatePosition(obj_bar, go);
	}
}
