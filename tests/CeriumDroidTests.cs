/*
 * Attaches the Android renderers and the shadow effect to Forms elements and checks the values
 * they set on the native views: the entry's colours from the styling service, the elevation the
 * shadow effect sets, and the map markers made from a map control's two pin properties. The
 * constructor initialises Forms, resets the shared container and registers the styling service the
 * renderers resolve; Dispose resets the container again.
 */
using System;
using System.Linq;
using Android.App;
using Android.Gms.Maps;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using GalaSoft.MvvmLight.Ioc;
using Syretia.Cerium;
using Syretia.Cerium.Contracts.Dtos;
using Syretia.Cerium.Controls;
using Syretia.Cerium.Droid.Renderers;
using Syretia.Samarium.Droid.CustomEffects;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using EntryRenderer = Syretia.Cerium.Droid.Renderers.EntryRenderer;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Cerium Android renderers and effects (007) on the Android stand-ins: nothing is drawn,
    /// but what they set on the native views is kept.
    /// </summary>
    [Collection("Nitrogen")]
    public sealed class CeriumDroidTests : IDisposable
    {
        public CeriumDroidTests()
        {
            Forms.Init(null, null);
            SimpleIoc.Default.Reset();
            // Registered after the reset, so the renderers and the first test resolve this styling
            // service.
            Container.Current.Register<IStylingResourceService, CeriumStylingResource>();
        }

        public void Dispose()
        {
            SimpleIoc.Default.Reset();
        }

        [Fact]
        public void EntryRenderer_NewEntry_TakesTheInputColoursOfTheStylingService()
        {
            // The expected colours come from the registered styling service and are converted with
            // ToAndroid, in the form the native view holds them.
            var styling = Container.Current.Resolve<IStylingResourceService>();
            var renderer = new EntryRenderer(new Activity());

            // SetElement creates the native control and applies the styling, so Control is read
            // only after it.
            renderer.SetElement(new Entry());

            Assert.Equal(styling.InputForegroundColor.ToAndroid(), renderer.Control.TextColor);
            Assert.Equal(styling.InputBackgroundColor.ToAndroid(), renderer.Control.BackgroundColor);
        }

        [Fact]
        public void ShadowEffect_AttachedToAnElement_RaisesItsView4dp()
        {
            var entry = new Entry();
            // The effect is added before SetElement, so it is already on the element when the
            // renderer takes it.
            entry.Effects.Add(new ShadowEffect());
            var renderer = new EntryRenderer(new Activity());

            renderer.SetElement(entry);

            Assert.Equal(12f, renderer.Elevation);
        }

        [Fact]
        public void MapControlRenderer_LocationsSet_PinsThemWithTheirLabels()
        {
            var map = new MapControl();
            // The subclass exposes the renderer's protected NativeMap so the test can read its
            // markers.
            var renderer = new PinsOf();
            renderer.SetElement(map);

            map.AssistanceLocation = new MapPin { Position = new Position(-33.9, 18.4), Label = "You" };
            // This pin has no label; its marker must get the title "-".
            map.ProviderLocation = new MapPin { Position = new Position(-33.8, 18.5) };

            // Markers follow the order the locations were set: the assistance location first, then
            // the provider location.
            Assert.Equal(new[] { ("You", -33.9, 18.4), ("-", -33.8, 18.5) }, renderer.Map.Markers.Select(m => (m.Title, m.Position.Latitude, m.Position.Longitude)));
        }

        private sealed class PinsOf : MapControlRenderer
        {
            /// <summary>
            /// Exposes the protected NativeMap for reading.
            /// </summary>
            public GoogleMap Map => NativeMap;
        }
    }
}
