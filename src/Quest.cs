/*
 * Serializable quest record holding an integer state, per-state text and counter entries, and
 * flags for active, completed, failed and shown. Changes to the flags go through properties that
 * report real transitions to GuiJournal.Instance. Completing or failing a quest also clears
 * Active. Setting show keeps QuestManager.Instance.showQuests in step. StoreDebugInfo packs the
 * calling context into one '+'-separated string, and GetDebugInfo unpacks it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Quest
{
	public int state;
	public QuestChapter questChapter;
	public int levelRecommended;
	public QuestType questType = QuestType.Main;
	public string id;

	public TranslatableText displayText;
	public TranslatableText descriptionText;

	public List<QuestStateInfo> stateText;
	public List<QuestStateCounterInfo> stateCounters;

	private bool active = false;

	private bool completed;
	private bool failed;

	public float updateTimer = 5f;

	private string _dbgInfo = string.Empty;

	public enum QuestChapter{
		Chapter_1,
		Chapter_2,
		Chapter_3,
		Chapter_4,
		Chapter_5,
		Chapter_6,
	}


	public enum QuestType{
		Main,
		Side,
	}

	/// <summary>
	/// Quest helper states as the scripts use them: 1 before the step, 2 once it is reached.
	/// </summary>
	public enum QuestHelperState{
		NOT_STARTED = 1,
		IN_PROGRESS = 2,
	}

	#region Functions
	/// <summary>
	/// Returns the first entry whose state matches, or null when the list is null or nothing
	/// matches.
	/// </summary>
	public QuestStateInfo GetQuestStateInfo(int forState)
	{
		if (stateText != null)
		{
			foreach (var info in stateText)
			{
				if (info.state == forState)
				{
					return info;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Same lookup as GetQuestStateInfo, over stateCounters.
	/// </summary>
	public QuestStateCounterInfo GetQuestStateConterInfo(int forState)
	{
		if (stateCounters != null)
		{
			foreach (var info in stateCounters)
			{
				if (info.state == forState)
				{
					return info;
				}
			}
		}

		return null;
	}

	#endregion

	#region Properties

	public bool Active
	{
		get
		{
			return this.active;
		}
		set
		{
			// Notifies only on an actual change, so assigning the current value sends nothing.
			if (this.active != value)
			{
				this.active = value;
				GuiJournal.Instance.notifyQuestStatusChanged(this, GuiJournal.QuestStatusNotificationType.ACTIVE);

			}
		}
	}

	public bool Completed
	{
		get
		{
			return this.completed;
		}
		set
		{
			if (this.completed != value)
			{
				this.completed = value;

				// The journal is not notified while a GuiMainMenu instance exists.
				if(GuiMainMenu.Instance == null)
					GuiJournal.Instance.notifyQuestStatusChanged(this, GuiJournal.QuestStatusNotificationType.COMPLETED);
				
				// Clearing Active goes through its setter, so the journal also gets an ACTIVE
				// notification.
				if(value && Active)
					Active = false;
			}
		}
	}

	public bool Failed
	{
		get
		{
			return this.failed;
		}
		set
		{
			if (this.failed != value)
			{
				this.failed = value;

				if(GuiMainMenu.Instance == null)
					GuiJournal.Instance.notifyQuestStatusChanged(this, GuiJournal.QuestStatusNotificationType.FAILED);
				
				if(value && Active)
					Active = false;
			}
		}
	}

	private bool m_show = false;
	public bool show
	{
		get{

			return m_show;

		}set{

			// Adds or removes only on a change, so repeated assignments put no duplicate into
			// showQuests.
			if (value != m_show)
			{
				if (value)
				{
					QuestManager.Instance.showQuests.Add(this);
				}
				else 
				{
					QuestManager.Instance.showQuests.Remove(this);
				}
			}

			m_show = value;

		}
	}

	//For debug purpose only.
	public string debugInfo{
		get{
			return _dbgInfo;
		}
		set{
			_dbgInfo = value;
		}
	}
		

	/// <summary>
	/// stackFrame counts from this method's own frame, so 0 is StoreDebugInfo and 1 its caller. Any
	/// exception leaves the previous info unchanged.
	/// </summary>
	public void StoreDebugInfo(int stackFrame){
		try{

			string playerName = Game.player ? Game.player.uniqueName : "none";
			playerName = playerName.Replace("_meta", string.Empty);
			int locationX = 0;
			int locationY = 0;
			int locationZ = 0;
			if(Game.player != null)
			{
				Vector3 pos = Game.player.transform.position;
				// Casting truncates toward zero: -3.7 becomes -3.
				locationX = (int)pos.x;
				locationY = (int)pos.y;
				locationZ = (int)pos.z;
			}
			string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

			var st = new System.Diagnostics.StackTrace();
			var sf = st.GetFrame(stackFrame);
			var method = sf.GetMethod().Name;
			var className = sf.GetMethod().ReflectedType.Name;

			if(string.IsNullOrEmpty(className)) className = "na";
			if(string.IsNullOrEmpty(method)) method = "na";

			// Produces, for example, "Boss+Die+Arena+Hero+10+0+-3", in the order GetDebugInfo
			// reads back.
			_dbgInfo = className + "+" + method + "+" + sceneName + "+" + playerName + "+" + 
				locationX + "+" + locationY + "+" + locationZ;
		}
		catch (System.Exception){
		}
	}

	/// <summary>
	/// Splits the info that StoreDebugInfo recorded (class, method, scene, player, position).
	/// Parts that were never stored come back empty, and the position as zero.
	/// </summary>
	public void GetDebugInfo(out string invoker, out string invokerParent, out string map, out string player, out Vector3 pos){
		string[] parts = _dbgInfo.Split('+');
		invoker = parts.Length > 0 ? parts[0] : string.Empty;
		invokerParent = parts.Length > 1 ? parts[1] : string.Empty;
		map = parts.Length > 2 ? parts[2] : string.Empty;
		player = parts.Length > 3 ? parts[3] : string.Empty;
		pos = Vector3.zero;
		int x, y, z;
		// The position is set only when all three coordinate parts parse; otherwise it stays zero.
		if (parts.Length > 6 && int.TryParse(parts[4], out x) && int.TryParse(parts[5], out y) && int.TryParse(parts[6], out z)){
			pos = new Vector3(x, y, z);
		}
	}
	#endregion

	/// <summary>
	/// The hash depends only on id, so quests that share an id hash alike.
	/// </summary>
	public override int GetHashCode()
	{
		return this.id.GetHashCode();
	}

}
