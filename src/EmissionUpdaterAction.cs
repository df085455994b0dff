/// <summary>
/// Holds one step for EmissionUpdater's queue: a duration in seconds and a colour behaviour, with
/// defaults of -1 and PAUSE that resetParams restores.
/// </summary>
public class EmissionUpdaterAction {
	private float duration = -1;
	private ActionType type = ActionType.PAUSE;

	public void setParams( float duration, ActionType type ) {
		this.duration = duration;
		this.type = type;
	}

	public void resetParams() {
		duration = -1;
		type = ActionType.PAUSE;
	}

	public ActionType Type {
		get { return type; }
	}

	public float Duration {
		get { return duration; }
	}

	public enum ActionType {
		BASE_2_TARGET,
		TARGET_2_BASE,
		PAUSE,
		TARGET_COLOR,
		BASE_COLOR
	};
}
