// Stand-in of the Steamworks.NET library: EResult, the result codes the game compares.
namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultInvalidParam = 8
    }
}
