using Android.App;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Droid;
using Syretia.Cerium.VALDERO;
using Syretia.Cerium.VALDERO.Services;

namespace Syretia.Cerium.Branerex.Droid
{
    /// <summary>
    /// The Branerex app: the Cerium start with the Branerex tenant, in the Cerium Forms app that the VALDERO
    /// head loads too. It shows whichever tenant is registered, with the Cerium texts and colours.
    /// </summary>
    [Activity(Label = "Branerex", MainLauncher = true)]
    public class MainActivity : CeriumActivity
    {
        protected override void RegisterTenant()
        {
            Container.Current.Register<IResourceService, ResourceService>();
            Container.Current.Register<IStylingResourceService, VALDEROStylingResourceService>();
            TenantCompositionRoot.Init();
        }

        protected override Xamarin.Forms.Application CreateApplication() => new VALDEROApp();
    }
}
