#region

using Xamarin.Forms;

#endregion

namespace Syretia.Cerium.Syretia.Services
{
    /// <summary>
    /// Card and input colours for this tenant. SyretiaYellow is static so the claim-flow palette
    /// can reuse it without a service instance.
    /// </summary>
    public class SyretiaStylingResourceService : CeriumStylingResource
    {
        #region Properties

        public Color CardBackgroundColor => Color.White;
        public Color CardSeparatorColor => Color.Gray;
        public static Color SyretiaYellow => Color.FromRgb(235, 200, 24);
        public override Color InputBackgroundColor => Color.FromRgb(255, 255, 255);

        #endregion
    }
}
