using Syretia.Samarium.Resourcing;

namespace Syretia.Cerium.VALDERO.Resources
{
    /// <summary>
    /// The tenant's Samarium sizes, colours and styles; it keeps Samarium's palette.
    /// </summary>
    public class VALDEROResourceDictionary : SamariumResourceDictionary
    {
    }
}
