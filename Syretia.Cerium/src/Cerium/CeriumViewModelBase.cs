using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using Syretia.Cerium.Contracts;
using Xamarin.Forms;

namespace Syretia.Cerium
{
    /// <summary>
    /// Base of the Cerium view models: the styling and text services, the page padding and the
    /// tenant's title and logo.
    /// </summary>
    public abstract class CeriumViewModelBase : NitrogenViewModelBase
    {
        private const int PlatformPadding = 10;

        protected CeriumViewModelBase()
        {
            StylingResource = Container.Current.Resolve<IStylingResourceService>();
            Resources = Container.Current.Resolve<IResourceService>();
        }

        public IStylingResourceService StylingResource { get; }

        public IResourceService Resources { get; }

        public int BasePadding => PlatformPadding;

        public string ApplicationTitle => CeriumAppBase.TenantConfig.ApplicationTitle;
    }
}
