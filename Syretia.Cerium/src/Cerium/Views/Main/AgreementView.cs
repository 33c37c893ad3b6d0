using Syretia.Samarium;
using Syretia.Samarium.ViewBases;
using Xamarin.Forms;

namespace Syretia.Cerium.Views.Main
{
    /// <summary>
    /// The terms and conditions.
    /// </summary>
    public class AgreementView : AgreementViewBase
    {
        public AgreementView() : base(new HtmlWebViewSource(), SyretiaStatusBarType.Toolbar)
        {
        }

        /// <summary>
        /// The page listens for no messages.
        /// </summary>
        protected override void SubscribeToMessages()
        {
        }
    }
}
