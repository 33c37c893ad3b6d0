namespace CalveTor.Aluminum.Sas
{
    /// <summary>
    /// Hands the signed-in identity's access token to the clients that call the services.
    /// </summary>
    public interface IIdentityTokenProvider
    {
        bool IsTokenExpired { get; }

        string GetIdentityToken();
    }
}
