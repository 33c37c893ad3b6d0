/*
 * Extends the Xamarin map with three bindable MapPin slots. It also hooks the map's
 * property-change notifications so that each new visible region is published through the messaging
 * helper.
 */
using Syretia.Cerium.Contracts.Dtos;
using Syretia.Cerium.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Syretia.Cerium.Controls
{
    /// <summary>
    /// The request map, with pins for where assistance goes, where the provider is and where the
    /// service was completed; the platform renderer draws them. Moving the map announces its new
    /// centre.
    /// </summary>
    public class MapControl : Map
    {
        /// <summary>
        /// Each pin is bindable so that a view model can bind it. No default value or change
        /// callback is given, so a pin starts null and setting it does nothing here beyond storing
        /// it.
        /// </summary>
        public static readonly BindableProperty AssistanceLocationProperty =
            BindableProperty.Create(nameof(AssistanceLocation), typeof(MapPin), typeof(MapControl));

        public static readonly BindableProperty ProviderLocationProperty =
            BindableProperty.Create(nameof(ProviderLocation), typeof(MapPin), typeof(MapControl));

        public static readonly BindableProperty CompletionLocationProperty =
            BindableProperty.Create(nameof(CompletionLocation), typeof(MapPin), typeof(MapControl));

        public MapPin AssistanceLocation
        {
            get => (MapPin)GetValue(AssistanceLocationProperty);
            set => SetValue(AssistanceLocationProperty, value);
        }

        public MapPin ProviderLocation
        {
            get => (MapPin)GetValue(ProviderLocationProperty);
            set => SetValue(ProviderLocationProperty, value);
        }

        public MapPin CompletionLocation
        {
            get => (MapPin)GetValue(CompletionLocationProperty);
            set => SetValue(CompletionLocationProperty, value);
        }

        /// <summary>
        /// Runs for every property change of the map, and base handling runs first. Only a change
        /// to VisibleRegion leads to a message.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // VisibleRegion can be null, for example before any region is known; the check skips
            // sending in that case, so subscribers only ever receive a real centre.
            if (propertyName == nameof(VisibleRegion) && VisibleRegion != null)
                Messaging.Send(new MapCenterChangedEvent(VisibleRegion.Center));
        }
    }
}
