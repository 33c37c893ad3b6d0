// An example of the framework's library calls that no app makes (they are for other programs):
// each command makes one call with what its command line gives, against the stand-in servers, and
// prints the result. The commands that need the framework first start the Syretia Cerium app as
// the Android host starts it (016's head, on the device storage ANDROID_HOST_DATA), so the
// framework is set up as a Cerium app's start sets it up; the app's log goes to standard error.
//   dotnet run --project CalveTor.Nitrogen.Example -- <command> <arguments>   (see README.md)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AlleNia.Azure.Blob;
using CalveTor.Aluminum.Messaging.Messages;
using CalveTor.Aluminum.Messaging.Mobile.Client;
using CalveTor.Aluminum.Sas;
using CalveTor.Aluminum.Sas.Service.Client;
using CalveTor.Neon.Common.Helpers;
using CalveTor.Neon.Common.Messages.Commands.Device;
using CalveTor.Neon.Common.Messages.Events.Device;
using CalveTor.Neon.Common.Messages.Requests.Provider;
using CalveTor.Neon.Common.Messages.Responses.Provider;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Common.Location.Contracts;
using CalveTor.Nitrogen.Common.Location.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Location.Contracts.Messages;
using CalveTor.Nitrogen.SignalRClient.Contracts;
using CalveTor.Nitrogen.SignalRClient.Contracts.Dtos;
using CalveTor.Nitrogen.Tracking;
using CalveTor.Nitrogen.Tracking.Common.Contracts.Interfaces;
using CalveTor.Nitrogen.Tracking.Common.Messages.Commands;
using CalveTor.Potassium.Data;
using CalveTor.Potassium.Data.Registration.Request;
using CalveTor.Potassium.Services;
using Newtonsoft.Json;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Syretia.Cerium.Contracts;
using SignalR = CalveTor.Nitrogen.SignalRClient.SignalRClient;

namespace CalveTor.Nitrogen.Example
{
    public static class Program
    {
        private const string App = "cerium-syretia";
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

        private sealed class Command
        {
            public string Usage;
            public bool NeedsApp;
            public Func<string[], Task<object>> Run;
        }

        private static readonly Dictionary<string, Command> Commands = new Dictionary<string, Command>
        {
            ["signalr-command"] = new Command { Usage = "<message>", NeedsApp = true, Run = SignalRCommand },
            ["signalr-request"] = new Command { Usage = "<seconds>", NeedsApp = true, Run = SignalRRequest },
            ["geofence"] = new Command { Usage = "<latitude> <longitude> <radius-m> <Entering|Leaving> <device latitude> <device longitude>", NeedsApp = true, Run = Geofence },
            ["track"] = new Command { Usage = "<seconds>", NeedsApp = true, Run = Track },
            ["servicebus"] = new Command { Usage = "<namespace host> <queue> <message name> [key=value ...]", NeedsApp = true, Run = ServiceBus },
            ["blob-create"] = new Command { Usage = "<account> <key> <container>", Run = BlobCreate },
            ["blob-put"] = new Command { Usage = "<account> <key> <container> <name> <text>", Run = BlobPut },
            ["blob-get"] = new Command { Usage = "<account> <key> <container> <name>", Run = BlobGet },
            ["deactivate-link"] = new Command { Usage = "<person id> <device id>", Run = async a => await Registration().DeactivatePhysicalDevicePersonLink(
                new DeactivatePhysicalDevicePersonLinkRequest(a[1], MobileApplicationEnum.SyretiaRoadApp, Guid.Parse(a[0]))) },
            ["can-go-on-duty"] = new Command { Usage = "<person id> <device id> <vehicle id>", Run = async a => await Registration().CanGoOnDuty(
                new CanGoOnDutyRequest(a[1], MobileApplicationEnum.SyretiaRoadApp, Guid.Parse(a[0]), Guid.Parse(a[2]))) },
            ["app-display-info"] = new Command { Usage = "<person id>", Run = async a => await Registration().GetAppDisplayInfo(
                new GetAppDisplayInfoRequest(string.Empty, MobileApplicationEnum.SyretiaRoadApp, Guid.Parse(a[0]))) },
        };

        public static async Task<int> Main(string[] args)
        {
            if (args.Length == 0 || !Commands.TryGetValue(args[0], out Command command) ||
                args.Length - 1 < command.Usage.Split(' ').Count(p => p.StartsWith("<")))
            {
                Console.Error.WriteLine("usage: CalveTor.Nitrogen.Example <command> <arguments>");
                foreach (var entry in Commands)
                    Console.Error.WriteLine($"  {entry.Key} {entry.Value.Usage}");
                return 2;
            }

            var output = new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true };
            Console.SetOut(Console.Error);
            try
            {
                if (command.NeedsApp)
                    AndroidHost.Program.Start(AndroidHost.Program.Apps[App]);
                var result = await command.Run(args.Skip(1).ToArray());
                output.WriteLine(result as string ?? JsonConvert.SerializeObject(result, Formatting.Indented));
                return 0;
            }
            catch (Exception ex)
            {
                output.WriteLine("failed: " + ex.GetBaseException().Message);
                return 1;
            }
        }

        /// <summary>SignalRClient.Register, then the client with a callback for the hub's PongEvent, InvokeCommand of a PingCommand.</summary>
        private static async Task<object> SignalRCommand(string[] args)
        {
            var client = Hub();
            var pong = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            client.AddCallback(new SignalRCallbackDto
            {
                Id = Guid.NewGuid(),
                MethodName = InvokeNameHelper.GetHubMethodName<PongEvent>(),
                Callback = e => pong.TrySetResult(((PongEvent)e).Message),
            });
            await client.InvokeCommand(new PingCommand(args[0], client.DeviceId));
            return "pong: " + await pong.Task.WaitAsync(Wait);
        }

        /// <summary>InvokeRequest of a LongRunningRequest: the hub answers once the seconds have passed.</summary>
        private static async Task<object> SignalRRequest(string[] args)
        {
            var request = new LongRunningRequest(int.Parse(args[0]));
            var response = await Hub().InvokeRequest<LongRunningRequest, LongRunningResponse>(request);
            return $"response {response.InvokeName} for request {request.CorrelationId}: correlation {response.CorrelationId}";
        }

        private static SignalR Hub()
        {
            SignalR.Register(new SignalRConfiguration(new PongSubscriber(), SignalRHubConnection.Default, CalveTorInfrastructure.SignalRHubConnectionUrl));
            return Container.Current.Resolve<SignalR>();
        }

        private sealed class PongSubscriber : ISignalREventSubscriber
        {
            public void HookupEvents(SignalR signalRClient) => signalRClient.HookupIncomingEvent<PongEvent>();
        }

        /// <summary>
        /// ILocationService.AddSubscription of a circular geofence; then the device (the geolocator
        /// the app listens to since its start) moves to the position given, which is tested against it.
        /// </summary>
        private static async Task<object> Geofence(string[] args)
        {
            var triggered = new TaskCompletionSource<IGeofenceSubscription>(TaskCreationOptions.RunContinuationsAsynchronously);
            Messaging.Subscribe<GeofenceSubscriptionTriggeredEvent>(triggered, e => triggered.TrySetResult(e.Subscription));
            var centre = new Location { Latitude = Number(args[0]), Longitude = Number(args[1]), DateTime = DateTime.UtcNow };
            var type = Enum.Parse<GeofenceSubscriptionType>(args[3]);
            Container.Current.Resolve<ILocationService>().AddSubscription(
                new CircularGeofenceSubscription(Guid.NewGuid(), "example", type, centre, Number(args[2])));
            ((GeolocatorImplementation)CrossGeolocator.Current).Position = new Position(Number(args[4]), Number(args[5]));
            var done = await Task.WhenAny(triggered.Task, Task.Delay(TimeSpan.FromSeconds(5)));
            return done == triggered.Task ? $"triggered: {triggered.Task.Result.DisplayName} ({type})" : "not triggered";
        }

        private static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);

        /// <summary>
        /// StartTrackingCommand, then StopTrackingCommand after the seconds, to the tracking service
        /// of the app's start; the samples go to the event hub for the user signed in on the device.
        /// </summary>
        private static async Task<object> Track(string[] args)
        {
            await SignIn();
            var tracking = Container.Current.Resolve<ITrackingService>();
            Messaging.Send(new StartTrackingCommand());
            await Task.Delay(TimeSpan.FromSeconds(int.Parse(args[0])));
            Messaging.Send(new StopTrackingCommand());
            for (var i = 0; i < 20 && tracking.PacketsPendingUploadCount > 0; i++)
                await Task.Delay(500);
            return $"packets pending: {tracking.PacketsPendingUploadCount}, last upload: {tracking.DateOfLastSuccesfulUpload:u}";
        }

        /// <summary>AzureServiceBusPortableRestClient.Send, with a queue token from the SAS service for the user signed in on the device.</summary>
        private static async Task<object> ServiceBus(string[] args)
        {
            await SignIn();
            var sas = new SasGenerationClient(new Uri(CalveTorInfrastructure.TokenGenerationClientUrl), IdentityProvider.Get());
            var token = await sas.GetServiceBusSasTokenAsync(args[0], args[1] + ".request", default(ServiceBusAccessRights));
            var message = new DictionaryMessage(Guid.NewGuid()) { MessageName = args[2] };
            foreach (var pair in args.Skip(3).Select(a => a.Split('=', 2)))
                message.Add(pair[0], pair.Length > 1 ? pair[1] : null);
            var sent = await new AzureServiceBusPortableRestClient(args[0], args[1], token).Send(args[2], message, CancellationToken.None);
            return $"sent: {sent}";
        }

        /// <summary>AzureBlobStorage with the account's key: CreateBucketAsync, PutObjectAsync, GetObjectAsStringAsync.</summary>
        private static async Task<object> BlobCreate(string[] args)
        {
            await new AzureBlobStorage(args[0], args[1]).CreateBucketAsync(args[2]);
            return "created: " + args[2];
        }

        private static async Task<object> BlobPut(string[] args)
        {
            var storage = new AzureBlobStorage(args[0], args[1]);
            await storage.PutObjectAsync(args[2], args[3], args[4], contentType: "text/plain");
            return "stored: " + storage.GetUrl(args[2], args[3]);
        }

        private static async Task<object> BlobGet(string[] args) =>
            await new AzureBlobStorage(args[0], args[1]).GetObjectAsStringAsync(args[2], args[3]);

        /// <summary>The member registered on the device, signed in as the app signs them in when it needs their token.</summary>
        private static async Task SignIn()
        {
            var users = Container.Current.Resolve<IUserManagementService>();
            if (!users.HasUser())
                throw new InvalidOperationException($"no member is registered on this device: register one in stubs/run-app {App} first, with the same ANDROID_HOST_DATA");
            if (!Oxide.Oxide.IsLoggedIn)
                await users.ForceAutoLogin(users.GetUser().UserId);
        }

        private static RegistrationClient Registration() => new RegistrationClient(CalveTorInfrastructure.PotassiumUrl);
    }
}
