/*
 * Configures the tenant's Xamarin.Forms application on top of CeriumAppBase. The constructor logs
 * the configured service endpoints. GetMainPage installs the tenant resource dictionary and builds
 * a MasterPage from the menu and home views that TenantConfig resolves. The remaining overrides
 * register the menu and home view models in the shared container and build the OAuth2 settings
 * from CalveTorInfrastructure URLs.
 */
using System;
using System.Collections.Generic;
using Syretia.Cerium.VALDERO.Resources;
using Syretia.Cerium.Views;
using Syretia.Cerium.Views.Main;
using CalveTor.Nitrogen.Oxide;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using Syretia.Cerium.ViewModels;
using Syretia.Samarium.ViewBases;
using Syretia.Samarium.ViewModels;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace Syretia.Cerium.VALDERO
{
    public partial class VALDEROApp : CeriumAppBase
    {
        /// <summary>
        /// The `new` modifier hides any inherited Navigation member with a static one, and the
        /// private setter means only this class can assign it.
        /// </summary>
        public new static INavigation Navigation { get; private set;  }

        public VALDEROApp()
        {
           
            // Each of the five configurable endpoints is logged as a name/value annotation, and
            // nameof keeps each key identical to its property name.
            Logger.LogInfo("VALDERO App configured domain URLs", new List<LoggerAnnotation>{
                    new LoggerAnnotation(nameof(CalveTorInfrastructure.HeliumHostUrlConfigurable), CalveTorInfrastructure.HeliumHostUrlConfigurable),
                    new LoggerAnnotation(nameof(CalveTorInfrastructure.OxigenUriConfigurable), CalveTorInfrastructure.OxigenUriConfigurable),
                    new LoggerAnnotation(nameof(CalveTorInfrastructure.PotassiumUrlConfigurable), CalveTorInfrastructure.PotassiumUrlConfigurable),
                    new LoggerAnnotation(nameof(CalveTorInfrastructure.TokenGenerationClientUrlConfigurable), CalveTorInfrastructure.TokenGenerationClientUrlConfigurable),
                    new LoggerAnnotation(nameof(CalveTorInfrastructure.SignalRHubConnectionUrlConfigurable), CalveTorInfrastructure.SignalRHubConnectionUrlConfigurable)                
            });         
        }

        protected override Page GetMainPage()
        {
            // The tenant dictionary is assigned before the views are resolved, so views that read
            // application-level resources while being built find it.
            Resources = new VALDEROResourceDictionary();

            // These are explicit casts, so if TenantConfig returns a view that does not derive
            // from the expected base type, an InvalidCastException is thrown here.
            var menu = (MainMenuViewBase)TenantConfig.GetView<MainMenuView>();
            var home = (HomeViewBase)TenantConfig.GetView<HomeView>();
            
            return new MasterPage(menu, home);
        }

        protected override void RegisterViewModels()
        {
            // The shared registrations run first, and the tenant's menu and home view models are
            // added after them.
            this.RegisterSharedViewModels();

            Container.Current.RegisterOnce<MainMenuViewModel>();
            Container.Current.RegisterOnce<HomeViewModel>();

        }

        /// <summary>
        /// The refresh interval setting is in hours and is converted to seconds: for example, 2
        /// hours gives 7200, and the int cast drops any fractional second.
        /// </summary>
        protected override OAuth2Settings GetOAuth2Settings() => new OAuth2Settings
                    {
                        AuthorizeUri = new Uri(CalveTorInfrastructure.AuthorizeUrl),
                        RedirectUri = new Uri(CalveTorInfrastructure.RedirectUrl),
                        ClientId = "YOUR_CLIENT_ID",
                        Scope = "openid cerium profile aluminumsasgenerator potassiumservice offline_access",
                        StoreId = "cerium",
                        TokenUri = new Uri(CalveTorInfrastructure.TokenUrl),
                        ClientSecret = "YOUR_CLIENT_SECRET",
                        AutoRefreshToken = true,
                        AutoRefreshTokenIntervalInSeconds = (int)TimeSpan.FromHours(Common.Settings.OxideAutoRefreshTokenIntervalInHours).TotalSeconds
                    };
    }
}
