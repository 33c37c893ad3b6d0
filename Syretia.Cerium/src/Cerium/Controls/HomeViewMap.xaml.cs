/*
 * Keeps a map centred on positions that arrive from messages or a GPS lookup. The constructor
 * resolves a location service, binds a new view model, builds the XAML content and then registers
 * for navigate-to-position messages. Message positions, GPS results and raw coordinate pairs all
 * end in MoveToLocation(Position). That method broadcasts a moved-to-location message and then
 * recentres the map around the point on the main thread. The GPS lookup falls back to the constant
 * default map position when it gets no result or the call throws.
 */
using System;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Location.Contracts;
using Xamarin.Forms.Xaml;
using Syretia.Cerium.Common;
using Xamarin.Forms.Maps;
using Syretia.Samarium.Messaging.Messages;
using Syretia.Cerium.ViewModels;
using Syretia.Samarium.Resourcing;
using Syretia.Samarium.Services;
using Xamarin.Forms;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Helpers;

namespace Syretia.Cerium.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeViewMap : AbsoluteLayout
    {
        private readonly ILocationService locationService;
        public double _screenWidth = SyretiaResources.Get<double>("ScreenWidth");
        public double _screenHeight = SyretiaResources.Get<double>("ScreenHeight");

        #region Constructor

        public HomeViewMap()
        {
            // Resolved once per control from the shared container and used only by GetGpsPosition.
            locationService = Container.Current.Resolve<ILocationService>();

            var model = new HomeViewMapModel();
            BindingContext = model;

            InitializeComponent();
            // Runs after InitializeComponent, so a navigate message handled later finds
            // _mapControl already created by the component setup.
            Initialize();
        }

        #endregion

        #region Setup

        void Initialize()
        {
            // Removing this instance's registration before subscribing again keeps one
            // NavigateToPositionMessage from being handled twice if the setup runs more than once.
            UnSubscribeToMessages();
            InitializeMap();
            SubscribeToMessages();
        }
        #endregion

        #region Map Functions
        void InitializeMap()
        {
        }

        void NavigateToPosition(NavigateToPositionMessage message)
        {
            MoveToLocation(message.Position);
        }
        #endregion

        #region Event handling and Message Handler
        void _locationButton_Clicked(object sender, EventArgs e)
        {
        }

        void SubscribeToMessages()
        {
            MessagingService.Subscribe<NavigateToPositionMessage>(this, message => NavigateToPosition(message));
        }

        void UnSubscribeToMessages()
        {
            MessagingService.Unsubscribe<NavigateToPositionMessage>(this);
            CalveTor.Nitrogen.Common.Helpers.Messaging.Subscribe<CalveTor.Nitrogen.Common.Contracts.Messages.RequestPermissionsResult>(this, message => HandleRequestPermissionsResult(message));
        }
        #endregion

        void HandleRequestPermissionsResult(RequestPermissionsResult evt)
        {
            // TryGetValue leaves the flag false when the key is missing, so an absent entry counts
            // as not granted.
            evt.PermissionsResult.TryGetValue("android.permission.ACCESS_FINE_LOCATION", out bool locationPermGranted);
            if (locationPermGranted)
            {
            }
        }

        #region Public Functions
        public void SetInitialLocation()
        {
            InitializeMap();
        }

        async Task<Position> GetGpsPosition()
        {
            try
            {
                // ConfigureAwait(true) resumes on the captured context, so the position is handed
                // back on the caller's context.
                ITrackingLocation location = await locationService
                    .GetPositionAsync(
                        desiredAccuracy: 50,
                        timeout: -1,
                        includeHeading: false).ConfigureAwait(true);
                // A null result from the service gives the default position, so callers always
                // receive a usable Position.
                return (location != null)
                    ? new Position(location.Latitude, location.Longitude)
                    : new Position(CeriumConstants.DefaultMapPositionLatitude, CeriumConstants.DefaultMapPositionLongitude);
            }
            catch (Exception ex)
            {
                var test = ex;
                // Any failure also gives the default position rather than throwing.
                return new Position(CeriumConstants.DefaultMapPositionLatitude, CeriumConstants.DefaultMapPositionLongitude);
            }
        }

        /// <summary>
        /// Awaits the GPS lookup, which never throws, and then hands the result to the same path
        /// that message-driven moves use.
        /// </summary>
        public async Task MoveToGpsLocation()
        {
            var position = await GetGpsPosition().ConfigureAwait(true);
            MoveToLocation(position);
        }

        /// <summary>
        /// Converts decimal coordinates to double, so 51.5m and 0.25m become the position (51.5,
        /// 0.25).
        /// </summary>
        void MoveToLocation(decimal latitude, decimal longitude)
        {
            MoveToLocation(new Position((double)latitude, (double)longitude));
        }

        void MoveToLocation(double latitude, double longitude)
        {
            MoveToLocation(new Position(latitude, longitude));
        }

        /// <summary>
        /// Because this method is async void, callers cannot await it or observe its errors, which
        /// is why both stages catch their own exceptions. The moved message goes out before the map
        /// actually moves.
        /// </summary>
        async void MoveToLocation(Position position)
        {
            try
            {
                MessagingService.Send<MovedToLocationMessage>(new MovedToLocationMessage(position));

                // move to the map marking the point selected on the map to the center of the map
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // A 200 metre radius around the centre shows a region about 400 metres
                        // across.
                        _mapControl.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMeters(200)));
                    }
                    catch (Exception ex)
                    {
                        var test = ex;
                    }
                });
            }
            catch (Exception ex)
            {
                var test = ex;
            }
        }
        #endregion
    }
}
