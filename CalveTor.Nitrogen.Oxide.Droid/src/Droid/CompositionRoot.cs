/*
 * Registers the Android authentication pieces: the renderer and the platform authentication
 * service go to Xamarin.Forms' DependencyService, and the account store service goes to the shared
 * container.
 */
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Data.Oxide;
using CalveTor.Nitrogen.Oxide.Droid.Contracts;
using CalveTor.Nitrogen.Oxide.Droid.Renderers;
using CalveTor.Nitrogen.Oxide.Droid.Services;
using Xamarin.Auth;
using Xamarin.Forms;
using DependencyService = Xamarin.Forms.DependencyService;

namespace CalveTor.Nitrogen.Oxide.Droid
{
    public static class CompositionRoot
    {
        public static void Init()
        {
            DependencyService.Register<AuthenticationViewRenderer>();
            DependencyService.Register<IAuthenticationPlatformService,AccountStorePlatformService>();

            // The guard keeps any earlier container registration of IAccountStoreService rather
            // than replacing it.
            if (!Container.Current.IsRegistered<IAccountStoreService>())
            {
                Container.Current.Register<IAccountStoreService, AccountStoreService>();
            }
        }
    }
}
