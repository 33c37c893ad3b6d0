/*
 * Registers the Android implementations of the connectivity, file, phone and application platform
 * services with the Xamarin.Forms DependencyService.
 */
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Droid.Services;
using Xamarin.Forms;

namespace Syretia.Cerium.Droid
{
    public static class PlatformCompositionRoot
    {
        /// <summary>
        /// Must run before shared code resolves any of these four interfaces, or the lookup will
        /// not find an implementation.
        /// </summary>
        public static void Init()
        {
            DependencyService.Register<IConnectivityPlatformService, ConnectivityPlatformService>();
            DependencyService.Register<IFilePlatformService, FilePlatformService>();
            DependencyService.Register<IPhonePlatformService, PhonePlatformService>();
            DependencyService.Register<IApplicationPlatformService, ApplicationPlatformService>();
        }
    }
}
