/// <summary>
/// Quest and quest helper state numbers under the names one dialogue script uses for them
/// (compared with the ints of Script.quest): a helper at 1 is still open and at 2 is reached;
/// CONFIRMED is the last step of the Kiri rescue quest.
/// </summary>
public static class QuestState
{
    public const int FINISHED = 1;
    public const int IN_PROGRESS = 2;
    public const int CONFIRMED = 6;
}
