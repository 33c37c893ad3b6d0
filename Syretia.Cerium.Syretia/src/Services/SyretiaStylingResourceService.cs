#region

using Xamarin.Forms;

#endregion

namespace Syretia.Cerium.Syretia.Services
{
    /// <summary>
    /// Card and input colours for this tenant, over the Syretia styling of 009 (its colours and its
    /// request history styles). SyretiaYellow is static so the claim-flow palette can reuse it
    /// without a service instance.
    /// </summary>
    public class SyretiaStylingResourceService : global::Syretia.Cerium.QuameDex.Services.SyretiaStylingResourceService
    {
        #region Properties

        public Color CardBackgroundColor => Color.White;
        public Color CardSeparatorColor => Color.Gray;
        public new static Color SyretiaYellow => Color.FromRgb(235, 200, 24);
        public override Color InputBackgroundColor => Color.FromRgb(255, 255, 255);

        #endregion
    }
}
