namespace CalveTor.Nitrogen.Common.Data.Oxide
{
    /// <summary>
    /// Signs the user in and keeps the tokens; forwards to the platform's account store.
    /// </summary>
    public interface IAuthenticationService : IAuthenticationPlatformService
    {
    }
}
