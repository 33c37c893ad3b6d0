using System.Windows.Input;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace Syretia.Cerium.ViewModels
{
    /// <summary>
    /// The page shown when no active policy is found for the member: the call centre to phone.
    /// </summary>
    public class PolicyVerficationErrorViewModel : CeriumViewModelBase
    {
        public ImageSource MediumLogoImage => AssetResourceHelper.GetImageSource("MediumLogoImage.png");

        public ImageSource CallButtonIcon => AssetResourceHelper.GetImageSource("CallButtonIcon.png");

        public string CallCentreNumber => CeriumAppBase.TenantConfig.CallCentreNumber;

        /// <summary>
        /// The call is offered only where the tenant has a call centre.
        /// </summary>
        public bool HasCallCentreNumber => CallCentreNumber != null;

        /// <summary>
        /// No text for it is known; the page shows the call button alone.
        /// </summary>
        public string AssistanceContactMessage => null;

        public ICommand CallCommand => new Command(() => Device.OpenUri(new System.Uri("tel:" + CallCentreNumber.Replace(" ", string.Empty))));
    }
}
