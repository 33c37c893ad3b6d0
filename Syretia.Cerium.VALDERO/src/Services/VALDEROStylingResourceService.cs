using Xamarin.Forms;

namespace Syretia.Cerium.VALDERO.Services
{
    /// <summary>
    /// The tenant's styling on the Cerium colours and styles. VALDEROYellow is static so that the
    /// claim-flow palette can reuse it without an instance.
    /// </summary>
    public class VALDEROStylingResourceService : CeriumStylingResource
    {
        public static Color VALDEROYellow => Color.Yellow;
    }
}
