/*
 * Defines the QuameDex app on top of CeriumAppBase by supplying its overrides. The constructor
 * logs the configurable service URLs, GetMainPage installs the app resources and builds a master
 * page from the tenant's menu and home views, RegisterViewModels adds those two views' view models
 * after the shared ones, and GetOAuth2Settings describes sign-in with automatic token refresh.
 */
using Syretia.Cerium.QuameDex.Resources;
using Syretia.Cerium.ViewModels;
using Syretia.Cerium.Views;
using Syretia.Cerium.Views.Main;
using Syretia.Samarium.ViewBases;
using Syretia.Samarium.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Oxide;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Container = CalveTor.Nitrogen.Common.Data.Container.Container;

namespace Syretia.Cerium.QuameDex
{
  public partial class QuameDexApp : CeriumAppBase
  {
    /// <summary>
    /// Static, so it is reachable app-wide; only this class can assign it.
    /// </summary>
    public static INavigation Navigation { get; private set; }

    public QuameDexApp()
    {
      // Each URL is attached as a named annotation, so one log entry records every endpoint this
      // build points at.
      Logger.LogInfo("Syretia App configured domain URLs",
        new List<LoggerAnnotation>()
        {
          new LoggerAnnotation("HeliumHostUrlConfigurable", CalveTorInfrastructure.HeliumHostUrlConfigurable),
          new LoggerAnnotation("OxigenUriConfigurable", CalveTorInfrastructure.OxigenUriConfigurable),
          new LoggerAnnotation("PotassiumUrlConfigurable", CalveTorInfrastructure.PotassiumUrlConfigurable),
          new LoggerAnnotation("TokenGenerationClientUrlConfigurable", CalveTorInfrastructure.TokenGenerationClientUrlConfigurable),
          new LoggerAnnotation("SignalRHubConnectionUrlConfigurable", CalveTorInfrastructure.SignalRHubConnectionUrlConfigurable)
        }
      );
    }

    protected override Page GetMainPage()
    {
      // The app-wide resource dictionary is set before the views below are fetched.
      Resources = new SyretiaResourceDictionary();

      // Explicit casts throw InvalidCastException if the tenant's view doesn't derive from the
      // expected base.
      var mainMenuViewBase = (MainMenuViewBase) TenantConfig.GetView<MainMenuView>();
      var homeViewBase = (HomeViewBase) TenantConfig.GetView<HomeView>();

      return new MasterPage(mainMenuViewBase, homeViewBase);
    }

    protected override void RegisterViewModels()
    {
      RegisterSharedViewModels();
      // Shared view models are registered first, then the two backing the menu and home views.
      Container.Current.RegisterOnce<MainMenuViewModel>();
      Container.Current.RegisterOnce<HomeViewModel>();
     }

    protected override OAuth2Settings GetOAuth2Settings()
    {
      // The offline_access scope is the OpenID Connect request for a refresh token.
      return new OAuth2Settings
      {
        AuthorizeUri = new Uri(CalveTorInfrastructure.AuthorizeUrl),
        RedirectUri = new Uri(CalveTorInfrastructure.RedirectUrl),
        ClientId = "YOUR_CLIENT_ID",
        Scope = @"openid cerium profile aluminumsasgenerator potassiumservice offline_access",
        StoreId = "cerium",
        TokenUri = new Uri(CalveTorInfrastructure.TokenUrl),
        ClientSecret = "YOUR_CLIENT_SECRET",
        AutoRefreshToken = true,
        AutoRefreshTokenIntervalInSeconds = (int)TimeSpan.FromHours(Common.Settings.OxideAutoRefreshTokenIntervalInHours).TotalSeconds
      };
    }
  }
}
