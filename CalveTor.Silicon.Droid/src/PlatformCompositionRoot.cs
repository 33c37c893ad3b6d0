using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Droid.Services;
using Xamarin.Forms;

namespace CalveTor.Silicon.Droid
{
    /// <summary>
    /// Maps the platform services that the Silicon app resolves through DependencyService to their
    /// Android implementations. Run this before anything resolves these interfaces.
    /// </summary>
    public static class PlatformCompositionRoot
    {
        public static void Init()
        {
            DependencyService.Register<IConnectivityPlatformService, ConnectivityPlatformService>();
            DependencyService.Register<IApplicationPlatformService, ApplicationPlatformService>();
        }
    }
}
