/*
 * Holds the geolocation settings: the geocoder API key, the text for the GPS prompt, and the
 * accuracy, minimum-time and heading options.
 */
using Plugin.Geolocator.Abstractions;

namespace CalveTor.Nitrogen.Common.Location
{
    public class LocationConfig 
    {
        public LocationConfig()
        {
            Accuracy = 1;
            MinTime = 1000;
            IncludeHeading = false;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so MinTime and IncludeHeading keep their
        /// defaults and only Accuracy is replaced.
        /// </summary>
        public LocationConfig(double accuracy) : this()
        {
            Accuracy = accuracy;
        }

        public string GoogleGeocoderApiKey { get; set; }
        public string GpsPromptCaption { get; set; }
        public string GpsPromptText { get; set; }
        public string GpsPromptPositiveButtonText { get; set; }
        public string GpsPromptNegativeButtonText { get; set; }

        public double Accuracy { get; set; }
        public bool IncludeHeading { get; set; }
        public int MinTime { get; set; }
    }
}
