/*
 * Sets up the Xamarin.Forms application for the Syretia tenant. The constructor logs the
 * configured service endpoint URLs. The overrides then build the master page from views that the
 * tenant configuration resolves, register view models in the shared container, and return the
 * OAuth2 settings with token auto-refresh turned on.
 */
#region

using Syretia.Cerium.Contracts;
using SyretiaResourceDictionary = Syretia.Cerium.QuameDex.Resources.SyretiaResourceDictionary;
using Syretia.Cerium.Views;
using Syretia.Cerium.Views.Main;
using Syretia.Samarium.ViewBases;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Oxide;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace Syretia.Cerium.Syretia
{
    public partial class SyretiaApp : CeriumAppBase
    {
        #region Constructors

        public SyretiaApp()
        {
            // Each URL is logged under its own property name through nameof, so the annotation
            // keys follow the properties if those are renamed.
            Logger.LogInfo("Syretia App configured domain URLs", new List<LoggerAnnotation>
            {
                new LoggerAnnotation(nameof(CalveTorInfrastructure.HeliumHostUrlConfigurable), CalveTorInfrastructure.HeliumHostUrlConfigurable),
                new LoggerAnnotation(nameof(CalveTorInfrastructure.OxigenUriConfigurable), CalveTorInfrastructure.OxigenUriConfigurable),
                new LoggerAnnotation(nameof(CalveTorInfrastructure.PotassiumUrlConfigurable), CalveTorInfrastructure.PotassiumUrlConfigurable),
                new LoggerAnnotation(nameof(CalveTorInfrastructure.TokenGenerationClientUrlConfigurable), CalveTorInfrastructure.TokenGenerationClientUrlConfigurable),
                new LoggerAnnotation(nameof(CalveTorInfrastructure.SignalRHubConnectionUrlConfigurable), CalveTorInfrastructure.SignalRHubConnectionUrlConfigurable)
            });
        }

        public static INavigation Navigation { get; private set; }

        #endregion

        #region Methods

        protected override Page GetMainPage()
        {
            // The application resource dictionary is replaced before the menu and home views are
            // created, so resource lookups made while those views load resolve against this
            // dictionary.
            Resources = new SyretiaResourceDictionary(null);
            var menuView = TenantConfig.GetView<MainMenuView>();
            var homeView = TenantConfig.GetView<HomeView>();
            // The resolved views are cast to the base types MasterPage takes, so a tenant view
            // that does not derive from them throws InvalidCastException here.
            return new MasterPage((MainMenuViewBase)menuView, (HomeViewBase)homeView);
        }

        protected override void RegisterViewModels()
        {
            // The shared registrations run first, and then the three view models this tenant's
            // menu, home and history pages use.
            RegisterSharedViewModels();

            Container.Current.RegisterOnce<Samarium.ViewModels.MainMenuViewModel>();
            Container.Current.RegisterOnce<Cerium.ViewModels.HomeViewModel>();
            Container.Current.RegisterOnce<ViewModels.RequestHistoryViewModel>();
        }

        protected override OAuth2Settings GetOAuth2Settings()
        {
            // The refresh interval is configured in hours and converted to whole seconds: a
            // setting of 12 gives TimeSpan.FromHours(12).TotalSeconds = 43200. The int cast drops
            // any fraction of a second.
            return new OAuth2Settings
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
       #endregion
    }
}
