/*
 * Builds each Cerium tenant config and checks what it offers: the main menu button texts, the
 * action items derived from the stored user's policy, the single workflow source, and the Syretia
 * tenant's home and history view models. The constructor resets shared static state
 * (MessagingCenter subscribers and the SimpleIoc container) and registers an in-memory file
 * service plus the user, request, styling and resource services. SetPolicy can then store a user
 * through IUserManagementService that the tenant configs read back. Dispose clears the same state
 * again. The Collection attribute keeps these tests from running in parallel with others in
 * "Nitrogen", which share that static state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using GalaSoft.MvvmLight.Ioc;
using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Contracts.Dtos;
using Syretia.Cerium.Contracts.Messages.Commands;
using Syretia.Cerium.Contracts.Messages.Events;
using Syretia.Cerium.Services;
using Syretia.Samarium.Resourcing;
using Syretia.Samarium.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xunit;
using CeriumTenantConfig = Syretia.Cerium.Contracts.Dtos.CeriumTenantConfig;
using MainHomeViewModel = Syretia.Cerium.Syretia.ViewModels.MainHomeViewModel;
using RequestHistoryViewModel = Syretia.Cerium.Syretia.ViewModels.RequestHistoryViewModel;

namespace Tests
{
    /// <summary>
    /// What each Cerium tenant (003 VALDERO, 006 Syretia, 009 QuameDex, 008 Libra, 020 Branerex)
    /// builds from the member's policy, and the Syretia tenant's own home and history pages.
    /// </summary>
    [Collection("Nitrogen")]
    public sealed class CeriumTenantTests : IDisposable
    {
        /// <summary>
        /// Package id that the windscreen claim item must carry (compared as a Guid) and that
        /// online workflow sources must name as their blob container (compared as text).
        /// </summary>
        private const string CeriumBranerexPackage = "dbf8fb3f-655f-008c-4ce4-70a6cb863e7e";
        /// <summary>
        /// Collects the messages caught by subscriptions a test makes; xUnit builds a new instance
        /// per test, so each test starts with an empty list.
        /// </summary>
        private readonly List<object> _messages = new List<object>();

        /// <summary>
        /// Runs before every test, so registrations and subscribers left by an earlier test are
        /// dropped before new ones are made.
        /// </summary>
        public CeriumTenantTests()
        {
            Forms.Init(null, null);
            ClearMessagingCenter();
            SimpleIoc.Default.Reset();
            Container.Current.Register<IFileService>(() => new InMemoryFileService());
            Container.Current.RegisterOnce<IUserManagementService, UserManagementService>();
            Container.Current.RegisterOnce<IRequestManagementService, RequestManagementService>();
            Container.Current.Register<IStylingResourceService, Syretia.Cerium.Syretia.Services.SyretiaStylingResourceService>();
            Container.Current.Register<IResourceService, Syretia.Cerium.QuameDex.Services.ResourceService>();
        }

        public void Dispose()
        {
            ClearMessagingCenter();
            SimpleIoc.Default.Reset();
        }

        /// <summary>
        /// MessagingCenter offers only per-subscriber Unsubscribe publicly, so its non-public
        /// static ClearSubscribers is invoked by reflection; if GetMethod finds no such method it
        /// returns null and Invoke throws NullReferenceException.
        /// </summary>
        private static void ClearMessagingCenter() =>
            typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);

        /// <summary>
        /// Resolved on every access, so it always reads the service registered by the current
        /// test's constructor.
        /// </summary>
        private static IUserManagementService Users => Container.Current.Resolve<IUserManagementService>();

        /// <summary>
        /// An unknown name throws ArgumentException; "QuameDex" builds a class named
        /// SyretiaTenantConfig from the QuameDex namespace.
        /// </summary>
        private static CeriumTenantConfig Tenant(string name) => name switch
        {
            "VALDERO" => new Syretia.Cerium.VALDERO.VALDEROTenantConfig(),
            "Syretia" => new Syretia.Cerium.Syretia.SyretiaTenantConfig(),
            "QuameDex" => new Syretia.Cerium.QuameDex.SyretiaTenantConfig(),
            "Libra" => new Syretia.Cerium.Libra.LibraTenantConfig(),
            "Branerex" => new Syretia.Cerium.Branerex.BranerexTenantConfig(),
            _ => throw new ArgumentException(name)
        };

        /// <summary>
        /// Each call draws a new random ServiceDefinitionId, so two services with the same name
        /// stay distinct, and SetPolicy's vehicle refers to them only by these ids.
        /// </summary>
        private static EnabledService Service(string name, string grouping) =>
            new EnabledService { DisplayName = name, ServiceGroupings = new List<string> { grouping }, ServiceDefinitionId = Guid.NewGuid() };

        /// <summary>
        /// Stores the user through the user service, from which the tenant configs read it; the one
        /// vehicle "V1" enables every given service, in the order given.
        /// </summary>
        private static User SetPolicy(params EnabledService[] services)
        {
            var vehicle = new Vehicle { Key = "V1", LicensePlateNumber = "CA 1", EnabledServiceDefinitionIds = services.Select(s => s.ServiceDefinitionId).ToList() };
            var user = new User
            {
                UserId = Guid.NewGuid(), ProfileId = Guid.NewGuid(),
                Policy = new Policy { PolicyNumber = "P-1", EnabledServices = services.ToList(), Vehicles = new List<Vehicle> { vehicle } }
            };
            Users.UpdateUser(user);
            return user;
        }

        /// <summary>
        /// Reduces an action item to its description and service type; an item of any other type
        /// fails the cast with InvalidCastException.
        /// </summary>
        private static (string, ServiceType) Shown(ViewableActionItem item) =>
            (item.Description, item is WorkflowActionItem w ? w.ServiceType : ((RequestAssistanceActionItem)item).ServiceType);

        [Theory]
        [InlineData("VALDERO")]
        [InlineData("Syretia")]
        [InlineData("QuameDex")]
        [InlineData("Libra")]
        [InlineData("Branerex")]
        public void MainMenu_OnAndroid_OffersThePagesAndExit(string tenant)
        {
            Application.Current = new Application { Resources = new SamariumResourceDictionary() };

            // Each menu item must hold exactly one child, a Button, or Single throws.
            var texts = Tenant(tenant).GetMainMenuItems().Select(i => ((Button)i.Children.Single()).Text);

            var insureNewItem = tenant == "Libra" || tenant == "Branerex" ? new string[0] : new[] { "Insure New Item" }; // the tenants with a workflow for it
            // For Syretia this expects Home, Profile, T&Cs, Uploads, History, Insure New Item,
            // Exit; for Libra only Home, Profile, T&Cs, Uploads, Exit.
            Assert.Equal(new[] { "Home", "Profile", "T&Cs", "Uploads" }.Concat(tenant == "Syretia" ? new[] { "History" } : new string[0]).Concat(insureNewItem).Append("Exit"), texts);
        }

        [Theory]
        [InlineData("VALDERO")]
        [InlineData("Syretia")]
        [InlineData("Libra")]
        [InlineData("Branerex")]
        public void ActionItems_PolicyServices_GroupedUnderTheirAssistItemsThenTheWindscreenClaim(string tenant)
        {
            // Three services in two groupings: the items must show Roadside first, then Home, in
            // the order their groupings first appear, with the claim after them. QuameDex is left
            // out because it replaces the policy, as its own test shows.
            var user = SetPolicy(Service("Flat Tyre Assist", "Roadside Assist"), Service("Plumber", "Home Assist"), Service("Locksmith", "Home Assist"));

            var items = Tenant(tenant).GetActionItems();

            Assert.Equal(new[] { ("Roadside Assist", ServiceType.Roadside), ("Home Assist", ServiceType.Home), ("WindscreenClaim", ServiceType.Claims) }, items.Select(Shown));
            // The Home item holds both of its services in policy order.
            Assert.Equal(new[] { "Plumber", "Locksmith" }, ((RequestAssistanceActionItem)items[1]).EnabledServices.Select(s => s.DisplayName));
            var claim = (WorkflowActionItem)items[2];
            // The claim needs a vehicle chosen and passes the stored user's Id under the Cerium
            // login input parameter key.
            Assert.Equal((Guid.Parse(CeriumBranerexPackage), true, user.Id), (claim.CarbonPackageId, claim.RequiresVehicleSelection, claim.InputParameter[CarbonConstants.InputParameterCeriumUserLoginId]));
        }

        [Theory]
        [InlineData("VALDERO")]
        [InlineData("Syretia")]
        [InlineData("Libra")]
        [InlineData("Branerex")]
        [InlineData("QuameDex")]
        public void ActionItems_NoPolicy_OffersNothingNotEvenTheClaim(string tenant)
        {
            // A user with no policy at all; every tenant, QuameDex included, returns an empty list
            // rather than the claim alone.
            Users.UpdateUser(new User { UserId = Guid.NewGuid() });

            Assert.Empty(Tenant(tenant).GetActionItems());
        }

        [Theory]
        [InlineData("VALDERO", true, false)]
        [InlineData("Syretia", true, false)]
        [InlineData("QuameDex", false, true)]
        [InlineData("Libra", true, false)]
        [InlineData("Branerex", true, false)]
        public void DriveAssist_EachTenantsWay_NewInstanceOrDestination(string tenant, bool forceNewInstance, bool requiresDestination)
        {
            SetPolicy(Service("Home Sweet Home", "Drive Assist"));

            // The item is found by service type and is described by its grouping "Drive Assist",
            // not by the service's display name.
            var drive = Tenant(tenant).GetActionItems().OfType<RequestAssistanceActionItem>().Single(i => i.ServiceType == ServiceType.DriveAssist);

            // Only QuameDex asks for a destination; every other tenant forces a new instance
            // instead.
            Assert.Equal(("Drive Assist", forceNewInstance, requiresDestination), (drive.Description, drive.ForceNewInstance, drive.RequiresDestinationSelection));
        }

        [Fact]
        public void QuameDex_ActionItems_ReplacesThePolicyWithItsStagingServicesAndKeepsThem()
        {
            SetPolicy(Service("Flat Tyre Assist", "Roadside Assist"));

            var items = Tenant("QuameDex").GetActionItems();

            // QuameDex ignores the one Roadside service given and shows six items in this fixed
            // order. Its Roadside item holds five services, and the stored policy afterwards has
            // twelve services, with twelve ids enabled on its single vehicle.
            Assert.Equal(new[] { ServiceType.Accident, ServiceType.Roadside, ServiceType.Medical, ServiceType.Home, ServiceType.DriveAssist, ServiceType.Claims }, items.Select(i => Shown(i).Item2));
            Assert.Equal(5, ((RequestAssistanceActionItem)items[1]).EnabledServices.Count);
            var kept = Users.GetUser().Policy;
            Assert.Equal((12, 12), (kept.EnabledServices.Count, kept.Vehicles.Single().EnabledServiceDefinitionIds.Count));
        }

        [Theory]
        [InlineData("VALDERO", WorkflowSourceType.Online, CeriumBranerexPackage)]
        [InlineData("Syretia", WorkflowSourceType.Online, CeriumBranerexPackage)]
        [InlineData("Libra", WorkflowSourceType.Online, CeriumBranerexPackage)]
        [InlineData("Branerex", WorkflowSourceType.Online, CeriumBranerexPackage)]
        [InlineData("QuameDex", WorkflowSourceType.File, null)]
        public void WorkflowSources_TheCeriumBranerexPackage_OnlineFromItsContainerOrFromTheAppFile(string tenant, WorkflowSourceType type, string container)
        {
            // Single throws unless the tenant yields exactly one source.
            var source = Tenant(tenant).CreateWorkflowSources().Single();

            // Online sources name the package id as their container and use the Helium client URL,
            // while the file source has neither.
            Assert.Equal((type, "CeriumBranerex.0.3.2.carbon", container), (source.SourceType, source.FileName, source.BlobStoreSasTokenConfigurationProvider?.ContainerName));
            Assert.Equal(type == WorkflowSourceType.Online ? CalveTorInfrastructure.HeliumClientUrl : null, source.HeliumServiceUrl);
        }

        [Fact]
        public void SyretiaHome_ServiceAndVehicleChosen_AsksToConfirmTheRequestAtTheMapCentre()
        {
            // Subscribes before the event is handled so the confirmation command the view model
            // sends is caught in _messages.
            Messaging.Subscribe<DisplayAssistanceConfirmationPopupViewCommand>(this, m => _messages.Add(m));
            var home = new MainHomeViewModel();
            var item = new RequestAssistanceActionItem { Description = "Roadside Assist", ServiceType = ServiceType.Roadside };
            var vehicle = new Vehicle { Key = "V1" };

            // The location is set first; the confirmation carries it as the chosen location, and
            // HereMapsLocationIn holds it as "latitude,longitude" text, here "-33.9,18.4".
            home.UpdateLocation(new Position(-33.9, 18.4));
            home.HandleActionItemDataCollectionCompletedEvent(new ActionItemDataCollectionCompletedEvent(item, vehicle));

            var asked = Assert.IsType<DisplayAssistanceConfirmationPopupViewCommand>(Assert.Single(_messages));
            Assert.Equal((item, vehicle, -33.9, 18.4), (asked.RequestActionItem, asked.SelectedVehicle, asked.SelectedLocation.Latitude, asked.SelectedLocation.Longitude));
            Assert.Equal("-33.9,18.4", home.HereMapsLocationIn);
        }

        [Fact]
        public void SyretiaHome_RequestOpenThenCancelled_ShowsItOnTheMapInPlaceOfTheActionItemsUntilItEnds()
        {
            var home = new MainHomeViewModel();
            var request = new AssistanceRequest
            {
                Title = "Flat Tyre Assist", ServiceProviderName = "Sam",
                AssistanceLocation = new AddressLocation { Latitude = 1, Longitude = 2 },
                ServiceProviderLocation = new AddressLocation { Latitude = 3, Longitude = 4 },
                RequestStateBase = new RequestStateBase { State = RequestState.ServiceProviderAssigned }
            };

            // A request with an assigned provider becomes the active one: cancelling is offered,
            // the action items and map pin are hidden, and the header shows the request title. Its
            // two locations become map positions, the provider's labelled with the provider name.
            home.HandleRequestCreatedEvent(new AssistanceRequestCreatedEvent(request));

            Assert.Equal((true, false, false, "Flat Tyre Assist"), (home.CanCancelActiveRequest, home.IsActionItemSelectionVisible, home.IsMapPinVisible, home.HeaderTitleLabel));
            Assert.Equal((new Position(1, 2), new Position(3, 4), "Sam"), (home.RequestAssistanceLocation.Position, home.RequestProviderLocation.Position, home.RequestProviderLocation.Label));

            // The same request object is set to Cancelled and sent as an update. Ending it brings
            // back the action items and pin and clears the assistance location.
            request.RequestStateBase.State = RequestState.Cancelled;
            home.HandleRequestUpdatedEvent(new RequestUpdatedEvent(request));

            Assert.Equal((false, true, true), (home.CanCancelActiveRequest, home.IsActionItemSelectionVisible, home.IsMapPinVisible));
            Assert.Null(home.RequestAssistanceLocation);
        }

        [Fact]
        public void SyretiaHistory_Refresh_ListsTheMembersRequestsNewestFirst()
        {
            var requests = Container.Current.Resolve<IRequestManagementService>();
            var vehicle = new Vehicle { LicensePlateNumber = "CA 1", Description = "Polo" };
            // Two workflow requests go through the shared request service: the first has no
            // vehicle, the second a Claims item and a vehicle.
            requests.CreateWorkflowRequest(new WorkflowCompletedEvent { WorkflowName = "InsureNewItem" }, new WorkflowActionItem(), null);
            // The 20 ms pause keeps the two creation times apart, so the newest-first order is
            // decided.
            System.Threading.Thread.Sleep(20);
            requests.CreateWorkflowRequest(new WorkflowCompletedEvent { WorkflowName = "WindscreenClaim" }, new WorkflowActionItem { ServiceType = ServiceType.Claims }, vehicle);
            var history = new RequestHistoryViewModel();

            history.Refresh();

            // Newest first puts WindscreenClaim before InsureNewItem. The detail joins plate and
            // description with " - " and is null when no vehicle was given.
            Assert.Equal(new[] { ("WindscreenClaim", "CA 1 - Polo"), ("InsureNewItem", null) }, history.Requests.Select(r => (r.Title, r.AdditionalDetail)));
        }
    }
}
