/*
 * A map home page that resolves its view model from the container, hands it the map and
 * autocomplete controls, binds to it, and routes messenger events to its handlers. Construction
 * then centres the map in the background on the device position, or on default coordinates when
 * none is available. Each navigation to the page resets the view model and the action item
 * selection control.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts.Messages.Events;
using Syretia.Cerium.Controls;
using Syretia.Cerium.Syretia.ViewModels;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Location.Contracts;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace Syretia.Cerium.Syretia.Views
{
	public partial class MainHomeView : ContentPage, IPageActions
	{
		public readonly MainHomeViewModel _viewModel;

		public MainHomeView()
		{
			_viewModel = Container.Current.Resolve<MainHomeViewModel>();
			// InitializeComponent creates the named XAML controls, so it must run before they are
			// passed to the view model below.
			InitializeComponent();
			_viewModel.SetMapControl(_mapControl);
			_viewModel.SetHerePlacesAutocompleteControlBindings(herePlacesAutocompleteControl);
			BindingContext = _viewModel;
			SubscribeToMessages();
			SetInitialLocation();
			SetupBinding();
		}
		private void SetupBinding()
		{
			_actionItemSelectionControl.SetBinding(IsVisibleProperty, new Binding(nameof(MainHomeViewModel.IsActionItemSelectionVisible), source: _viewModel));
		}
		private void SubscribeToMessages()
		{
			// Removing existing subscriptions first means a repeated call does not register a
			// second handler for the same event on this page.
			UnsubscribeFromMessages();
			Messaging.Subscribe<MapCenterChangedEvent>(this, _viewModel.HandleMapCenterChangedEvent);
			Messaging.Subscribe<AssistanceRequestCreatedEvent>(this, _viewModel.HandleRequestCreatedEvent);
			Messaging.Subscribe<RequestUpdatedEvent>(this, _viewModel.HandleRequestUpdatedEvent);
			Messaging.Subscribe<RequestStatePollingFirstSuccessAfterFailureEvent>(this, _viewModel.HandleRequestStatePollingFirstSuccessAfterFailureEvent);
			Messaging.Subscribe<RequestStatePollingFailureEvent>(this, _viewModel.HandleRequestStatePollingFailureEvent);
			Messaging.Subscribe<ConnectionStateChangedEvent>(this, _viewModel.HandleConnectionStateChangedEvent);
			Messaging.Subscribe<ActionItemDataCollectionCompletedEvent>(this, _viewModel.HandleActionItemDataCollectionCompletedEvent);
		}
		private void UnsubscribeFromMessages()
		{
			Messaging.Unsubscribe<MapCenterChangedEvent>(this);
			Messaging.Unsubscribe<AssistanceRequestCreatedEvent>(this);
			Messaging.Unsubscribe<RequestUpdatedEvent>(this);
			Messaging.Unsubscribe<RequestStatePollingFirstSuccessAfterFailureEvent>(this);
			Messaging.Unsubscribe<RequestStatePollingFailureEvent>(this);
			Messaging.Unsubscribe<ConnectionStateChangedEvent>(this);
			Messaging.Unsubscribe<ActionItemDataCollectionCompletedEvent>(this);
		}
		public void SetInitialLocation()
		{
			InitializeMap();
		}
		private void InitializeMap()
		{
			// The location lookup runs off the UI thread. The map and view model updates are
			// posted back to the main thread, where UI controls must be touched.
			Task.Run(async () =>
			{
				var startPosition = await GetStartMapPosition();
				Device.BeginInvokeOnMainThread(() =>
				{
					try
					{
						// Centres the map on the start position with a 50 metre radius, then gives
						// the view model the same position.
						_mapControl.MoveToRegion(MapSpan.FromCenterAndRadius(startPosition, Distance.FromMeters(50)));
						_viewModel.UpdateLocation(startPosition);
					}
					catch (Exception ex)
					{
						Logger.LogException("DEMO HACK ", ex);
					}
				});
			});
		}
		private async Task<Position> GetStartMapPosition()
		{
			try
			{
				var locationService = Container.Current.Resolve<ILocationService>();

				var location = await locationService.GetPositionAsync().ConfigureAwait(false);
				// A null location falls back to the configured default coordinates.
				return location == null ? new Position(CeriumConstants.DefaultMapPositionLatitude, CeriumConstants.DefaultMapPositionLongitude) : new Position(location.Latitude, location.Longitude);
			}
			catch (Exception ex)
			{
				// Failures are logged and fall through to the same default, so callers always
				// receive a position.
				Logger.LogException("DEMO HACK ", ex);
			}
			return new Position(CeriumConstants.DefaultMapPositionLatitude, CeriumConstants.DefaultMapPositionLongitude);
		}

		public void OnNavigatingTo()
		{
			_viewModel.ResetView();
			_actionItemSelectionControl.Reset();
		}

		/// <summary>
		/// Leaving the page does nothing, so message subscriptions stay active while it is not
		/// shown.
		/// </summary>
		public void OnNavigatingFrom()
		{
		}
	}

}
