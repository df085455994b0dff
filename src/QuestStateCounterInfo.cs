/// <summary>
/// Serializable counter settings for one quest state, found by state number.
/// </summary>
[System.Serializable]
public class QuestStateCounterInfo{
	public int state;
	public string heplerName;
	public int maxCount;
}
