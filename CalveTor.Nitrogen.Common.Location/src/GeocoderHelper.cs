/*
 * Turns a latitude and longitude into an Address by calling the Google Geocoding web service.
 * GetAddresss builds the request URL and sends it, then passes the response to ProcessResponse.
 * ProcessResponse deserializes the JSON into the GoogleGeoCodeResponse classes and maps the first
 * result through GetAddress. Exceptions are logged and give null, as do a non-OK status and an
 * empty result list.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Location.Contracts.Dtos;

namespace CalveTor.Nitrogen.Common.Location
{
	internal static class GeocoderHelper
	{
		internal static async Task<Address> GetAddresss(string apikey,ILocation location)
		{
			try
			{
				// The invariant culture keeps the decimal point, so a location such as -33.9, 18.4
				// becomes "latlng=-33.9,18.4"; a comma decimal separator would break the pair
				// apart.
				var googleUrl = string.Format(CultureInfo.InvariantCulture, "https://maps.googleapis.com/maps/api/geocode/json?latlng={0},{1}&key={2}", location.Latitude, location.Longitude, apikey);
				using (var client = new HttpClient())
				{
					var response = await client.GetAsync(googleUrl).ConfigureAwait(false);
					// The response is processed inside both the using block and the try, so its
					// content is read before the client is disposed and any deserialization error
					// is caught and logged.
					return await ProcessResponse(response).ConfigureAwait(false);
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
			return null;
		}

		private static async Task<Address> ProcessResponse(HttpResponseMessage response)
		{
			if (response.StatusCode != System.Net.HttpStatusCode.OK) return null;
			var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
			var result = JsonConvert.DeserializeObject<GoogleGeoCodeResponse>(content);
			// FirstOrDefault together with ?. turns an empty results array into a null Address.
			return result.results.FirstOrDefault()?.GetAddress();
		}
	}

	/// <summary>
	/// The lower-case property names mirror the service's JSON keys, so Json.NET maps them without
	/// attributes.
	/// </summary>
	internal class GoogleGeoCodeResponse
	{
		public GoogleGeoCodeResponseResult[] results { get; set; }
		public string status { get; set; }
	}

	internal class GoogleGeoCodeResponseResult
	{
		public address_component[] address_components { get; set; }
		public string formatted_address { get; set; }
		public geometry geometry { get; set; }
		public string partial_match { get; set; }
		public string[] types { get; set; }

		/// <summary>
		/// Takes the first component whose types list contains the given type, for example
		/// "locality" in ["locality","political"], and returns an empty string if none matches.
		/// </summary>
		public string GetLongName(string type)
		{
			var item = address_components.FirstOrDefault(r => r.types.Contains(type));
			return item != null ? item.long_name : string.Empty;
		}
		public string GetShortName(string type)
		{
			if (address_components == null) return string.Empty;

			var item = address_components.FirstOrDefault(r => r.types.Contains(type));
			return item == null ? string.Empty : item.short_name;
		}

		public Address GetAddress()
		{
			return new Address()
			{
				StreetNumber = GetLongName("street_number"),
				StreetName = GetLongName("route"),
				Suburb = GetLongName("sublocality"),
				City = GetLongName("locality"),
				Province = GetLongName("administrative_area_level_1"),
				Country = GetLongName("country"),
				PostalCode = GetLongName("postal_code")
			};
		}
	}

	internal class geometry
	{
		public location location { get; set; }
		public string location_type { get; set; }
	}

	internal class location
	{
		public decimal lat { get; set; }
		public decimal lng { get; set; }
	}

	internal class address_component
	{
		public string long_name { get; set; }
		public string short_name { get; set; }
		public string[] types { get; set; }
	}
}
