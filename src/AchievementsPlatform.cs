/// <summary>
/// Abstract backend for one achievement service, driven by a NetworkManager. Initialize stores the
/// owning manager, and each subclass implements awarding, progress updates, stat reads and writes,
/// uploads, clearing and wiping.
/// </summary>
public abstract class AchievementsPlatform
{
	protected NetworkManager parent;

	public virtual void Initialize(NetworkManager parent)
	{
		this.parent = parent;
	}

	public abstract void Update();

	public abstract void Destroy();

	public abstract void AwardAchievement(int index);

	public abstract void UpdateAchievement(int index, uint progress);

	public abstract void Clear();

	public abstract void UpdateGameProgress(float percentileProgress);

	public abstract void Wipe();

	public abstract bool TryGetStat(string apiName, ref int data);

	public abstract bool SetStat(string apiName, int value);

	public abstract bool UploadStats(bool immediate);
}
