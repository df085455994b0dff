/*
 * Which of four controller players, starting at One.
 */
namespace XInputDotNetPure
{
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }
}
