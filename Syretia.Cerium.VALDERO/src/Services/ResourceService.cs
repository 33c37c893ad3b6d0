namespace Syretia.Cerium.VALDERO.Services
{
    /// <summary>
    /// All texts come from ResourceBase; this type gives the tenant its own resource service.
    /// </summary>
    public class ResourceService : ResourceBase
    {
    }
}
