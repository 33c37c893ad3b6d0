/*
 * A search bar control that turns typed text into a place-suggestion HTTP request, lists the
 * returned locations in a dropdown, and moves the map to the location the user picks. Non-empty
 * text goes to SearchHereMap, which builds a query URL from the bindable Maps* settings filled in
 * at construction, deserializes the JSON reply into LocationResults, and stores its list in
 * MapsLookupResult, whose change handler feeds the dropdown. Clearing the text or picking an item
 * hides the dropdown and sends ShowMapMessage(true). The address label text follows
 * UpdateAssistLocationAddressLabelMessage through the messaging service.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Net.Http;
using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts.Messages.Events;
using Syretia.Samarium.Messaging.Messages;
using Syretia.Samarium.Models;
using Syretia.Samarium.Services;
using Newtonsoft.Json;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Location.Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Position = Xamarin.Forms.Maps.Position;

namespace Syretia.Samarium.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SyretiaSearchbar : SyretiaControl
	{
		/// <summary>
		/// Created once in the constructor and reused for every suggestion request this control
		/// sends.
		/// </summary>
		private readonly HttpClient _client;
		private readonly ILocationService locationService;
		protected void SubscribeToMessages()
		{
			MessagingService.Subscribe<UpdateAssistLocationAddressLabelMessage>(this, HandleUpdateAssistLocationAddressLabel);
		}

		/// <summary>
		/// Assigning the property runs AssistLocationLabelTextChanged, which writes the label, so
		/// the message text reaches the UI through the bindable property. Nothing is awaited, so
		/// the body runs synchronously.
		/// </summary>
		internal async void HandleUpdateAssistLocationAddressLabel(UpdateAssistLocationAddressLabelMessage message)
		{
			AssistLocationLabelText = message.Address;
		}

		/// <summary>
		/// InitializeComponent must run before InitializeAutocomplete, because that method and the
		/// property change callbacks it triggers write to searchBar and _dropdown, which exist only
		/// after the XAML is loaded.
		/// </summary>
		public SyretiaSearchbar()
		{
			SubscribeToMessages();
			locationService = Container.Current.Resolve<ILocationService>();
			_client = new HttpClient();
			InitializeComponent();
			InitializeAutocomplete();
		}

		/// <summary>
		/// Copies the constants into bindable properties, so a binding or caller can override any
		/// of them after construction and the next search uses the new value. The dropdown is
		/// hidden directly as well as through ShowSearchedResults, because setting a bindable
		/// property to its current value does not raise its change callback.
		/// </summary>
		private void InitializeAutocomplete()
		{
			MapsAppId = CeriumConstants.MapsAppId;
			MapsAppCode = CeriumConstants.MapsAppCode;
			MapsPlacesAutoSuggestUrl = CeriumConstants.MapsAutoSugestionUrl;
			MapsLocationIn = CeriumConstants.MapsLocationIn;
			MapsPageSize = CeriumConstants.MapsDefaultPageSize;
			MapsResultType = CeriumConstants.MapsDefaultResultType;
			searchBar.Text = string.Empty;
			_dropdown.IsVisible = false;
			ShowSearchedResults = false;
		}

		#region properties

		public string MapsAppCode
		{
			get => (string)GetValue(MapsAppCodeProperty);
			set => SetValue(MapsAppCodeProperty, value);
		}
		/// <summary>
		/// Each property below follows the same pattern: a static callback casts the bindable to
		/// this control and forwards to a virtual instance hook that a subclass can override. Here
		/// the hook is empty.
		/// </summary>
		public static readonly BindableProperty MapsAppCodeProperty = CreateBindable<string>("MapsAppCode", MapsAppCodeChanged);
		private static void MapsAppCodeChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((SyretiaSearchbar)bindable).MapsAppCodeChanged(oldValue, newValue);
		}
		protected virtual void MapsAppCodeChanged(object oldValue, object newValue)
		{
		}

		public string MapsAppId
		{
			get => (string)GetValue(MapsAppIdProperty);
			set => SetValue(MapsAppIdProperty, value);
		}
		public static readonly BindableProperty MapsAppIdProperty = CreateBindable<string>("MapsAppId", MapsAppIdChanged);
		private static void MapsAppIdChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((SyretiaSearchbar)bindable).MapsAppIdChanged(oldValue, newValue);
		}
		protected virtual void MapsAppIdChanged(object oldValue, object newValue)
		{
		}

		public string MapsResultType
		{
			get => (string)GetValue(MapsResultTypeProperty);
			set => SetValue(MapsResultTypeProperty, value);
		}
		public static readonly BindableProperty MapsResultTypeProperty = CreateBindable<string>("MapsResultType", MapsResultTypeChanged);
		private static void MapsResultTypeChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((SyretiaSearchbar)bindable).MapsResultTypeChanged(oldValue, newValue);
		}
		protected virtual void MapsResultTypeChanged(object oldValue, object newValue)
		{
		}

		public int MapsPageSize
		{
			get => (int)GetValue(MapsPageSizeProperty);
			set => SetValue(MapsPageSizeProperty, value);
		}
		public static readonly BindableProperty MapsPageSizeProperty = CreateBindable<int>("MapsPageSize", MapsPageSizeChanged);
		private static void MapsPageSizeChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((SyretiaSearchbar)bindable).MapsPageSizeChanged(oldValue, newValue);
		}
		protected virtual void MapsPageSizeChanged(object oldValue, object newValue)
		{
		}

		public string MapsPlacesAutoSuggestUrl
		{
			get => (string)GetValue(MapsPlacesAutoSuggestUrlProperty);
			set => SetValue(MapsPlacesAutoSuggestUrlProperty, value);
		}
		public static readonly BindableProperty MapsPlacesAutoSuggestUrlProperty = CreateBindable<string>("MapsPlacesAutoSuggestUrl", MapsPlacesAutoSuggestUrlChanged);
		private static void MapsPlacesAutoSuggestUrlChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((SyretiaSearchbar)bindable).MapsPlacesAutoSuggestUrlChanged(oldValue, newValue);
		}
		protected virtual void MapsPlacesAutoSuggestUrlChanged(object oldValue, object newValue)
		{
		}

		public string MapsLocationIn
		{
			get => (string)GetValue(MapsLocationInProperty);
			set => SetValue(MapsLocationInProperty, value);
		}
		public static readonly BindableProperty MapsLocationInProperty = CreateBindable<string>("MapsLocationIn", MapsLocationInPropertyChanged);
		private static void MapsLocationInPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((SyretiaSearchbar)bindable).MapsLocationInPropertyChanged(oldValue, newValue);
		}
		protected virtual void MapsLocationInPropertyChanged(object oldValue, object newValue)
		{
			var newLocation = newValue?.ToString();
		}

		public bool ShowSearchedResults
		{
			get => (bool)GetValue(ShowSearchedResultsProperty);
			set => SetValue(ShowSearchedResultsProperty, value);
		}
		public static readonly BindableProperty ShowSearchedResultsProperty = CreateBindable<bool>("ShowSearchedResults", ShowSearchedResultsChanged);
		private static void ShowSearchedResultsChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((SyretiaSearchbar)bindable).ShowSearchedResultsChanged(oldValue, newValue);
		}
		/// <summary>
		/// Dropdown visibility changes only through this hook, or through the direct assignment in
		/// InitializeAutocomplete. newValue is unboxed as bool.
		/// </summary>
		protected virtual void ShowSearchedResultsChanged(object oldValue, object newValue)
		{
			_dropdown.IsVisible = (bool)newValue;
		}

		public string AssistLocationLabelText
		{
			get => (string) GetValue(AssistLocationLabelTextProperty);
			set => SetValue(AssistLocationLabelTextProperty, value);
		}
		public static readonly BindableProperty AssistLocationLabelTextProperty = CreateBindable<string>(nameof(AssistLocationLabelText), AssistLocationLabelTextChanged);
		private static void AssistLocationLabelTextChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((SyretiaSearchbar)bindable).AssistLocationLabelTextChanged(oldValue, newValue);
		}
		/// <summary>
		/// A null value clears the label text.
		/// </summary>
		protected virtual void AssistLocationLabelTextChanged(object oldValue, object newValue)
		{
			_assistLocationLabel.Text = (string) newValue;
		}

		public List<Location> MapsLookupResult
		{
			get => (List<Location>)GetValue(MapsLookupResultProperty);
			set => SetValue(MapsLookupResultProperty, value);
		}
		public static readonly BindableProperty MapsLookupResultProperty = CreateBindable<List<Location>>("MapsLookupResult", MapsLookupResultChanged);
		private static void MapsLookupResultChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((SyretiaSearchbar)bindable).MapsLookupResultChanged(oldValue, newValue);
		}
		protected virtual void MapsLookupResultChanged(object oldValue, object newValue)
		{
			// The same List object is edited by SearchHereMap after this assignment, so the
			// dropdown shows the items that loop later changes.
			_dropdown.ItemsSource = (List<Location>)newValue;
		}


		#endregion

		#region Events

		/// <summary>
		/// Null or empty text closes the results, sends ShowMapMessage(true) and shows the address
		/// label. Any other text starts a new request, so each change to the text sends one HTTP
		/// call with the current property values.
		/// </summary>
		private void OnSearchBarTextChanged(object sender, TextChangedEventArgs e)
		{
			if (string.IsNullOrEmpty(e.NewTextValue))
			{
				ShowSearchedResults = false;
				MessagingService.Send(new ShowMapMessage(true));
				_assistLocationLabel.IsVisible = true;
			}
			else
			{
				SearchHereMap(e.NewTextValue, MapsAppId, MapsAppCode, MapsPlacesAutoSuggestUrl, MapsLocationIn, MapsResultType, MapsPageSize);
			}
		}
		private void List_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			try
			{
				// The label is shown even when SelectedItem is null or is not a Location.
				_assistLocationLabel.IsVisible = true;
				var location = e.SelectedItem as Location;
				if (location != null)
				{
					// The map is shown first, then asked to move to the chosen item's latitude and
					// longitude, and the dropdown is closed.
					MessagingService.Send(new ShowMapMessage(true));
					MessagingService.Send(new NavigateToPositionMessage(new Position(location.Latitude, location.Longitude)));
					ShowSearchedResults = false;
				}
			}
			catch (Exception ex)
			{
				LogAndPrompt(ex);
			}
		}
		#endregion

		#region helper methods

		/// <summary>
		/// Declared async void, so the caller cannot await it or see its exceptions. Every failure
		/// is therefore caught here and passed to LogAndPrompt.
		/// </summary>
		private async void SearchHereMap(string searchText, string hereMapsAppId, string hereMapsAppCode, string hereMapsPlacesAutoSuggestUrl, string hereMapsLocationIn, string resultTypes, int pageSize)
		{
			try
			{
				// The UI switches to results mode before the request: the label is hidden, the
				// map, actionable menu and action list are told to change, and the dropdown is
				// shown.
				_assistLocationLabel.IsVisible = false;
				MessagingService.Send(new ShowMapMessage(false));
				MessagingService.Send(new ActionableMenuClose());//Close ActionableMenu
				MessagingService.Send(new ResizeActionList());
				ShowSearchedResults = true;
				if (!string.IsNullOrEmpty(searchText))
				{
					#region 1.0.0 api responses
					var input = Uri.EscapeDataString(searchText);
					// Only the search text is escaped; the other values are appended as they are.
					// For example, "Main St" with a page size of 10 gives
					// base?q=Main%20St&result_types=…&size=10&in=…&app_id=…&app_code=….
					var constructedUrl = hereMapsPlacesAutoSuggestUrl + "?q=" + input + "&result_types=" + resultTypes + string.Format("&size={0}", pageSize) + "&in=" + hereMapsLocationIn + "&app_id=" + hereMapsAppId + "&app_code=" + hereMapsAppCode;
					var requestResult = await _client.GetAsync(constructedUrl);
					var content = await requestResult.Content.ReadAsStringAsync();

					var objectReturned = JsonConvert.DeserializeObject<LocationResults>(content);
					// The list is assigned before the loop, so the dropdown already holds it while
					// each Vicinity is rewritten in place. For example, "12 Main
					// St<br/>Springfield" becomes "12 Main St, Springfield". A null results list
					// or a null Vicinity throws, and the catch below handles it.
					MapsLookupResult = objectReturned.results;
					foreach (var result in MapsLookupResult)
					{
						result.Vicinity = result.Vicinity.Replace("<br/>", ", ");
					}
					#endregion
				}
			}
			catch (Exception ex)
			{
				// Request, deserialization and loop errors all end here. MapsLookupResult keeps
				// whatever it held when the error was thrown.
				LogAndPrompt(ex);
			}
		}
		#endregion
	}
}
