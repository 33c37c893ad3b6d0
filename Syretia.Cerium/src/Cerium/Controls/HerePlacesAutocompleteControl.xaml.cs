/*
 * A Xamarin.Forms place-search control that searches as the user types and turns a picked result
 * into a coordinate. Each non-empty search bar change passes the text and the current HereMaps*
 * property values to its own view model, which runs the search and controls whether the results
 * list shows. Picking a result writes its position into the two-way Latitude and Longitude
 * properties and hides the list. Their change handlers then call every callback registered through
 * the two Register methods.
 */
using System;
using System.Linq;
using Syretia.Cerium.ViewModels;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Cerium.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HerePlacesAutocompleteControl
	{
        /// <summary>
        /// Owned by this instance and created in the constructor. It is also the binding context of
        /// the content, so the search bar and results list read its state.
        /// </summary>
        private HerePlacesAutocompleteControlViewModel _viewModel;

        /// <summary>
        /// Two-way by default, so a page bound to Latitude receives the coordinate picked in the
        /// list. Starts at 0.0m.
        /// </summary>
        public static readonly BindableProperty LatitudeProperty = BindableProperty.Create(
            nameof(Latitude), typeof(decimal), typeof(HerePlacesAutocompleteControl), 0.0m,
            defaultBindingMode: BindingMode.TwoWay,
            validateValue: null,
            propertyChanged: LatitudePropertyChanged, coerceValue: null);


        public static readonly BindableProperty LongitudeProperty = BindableProperty.Create(
            nameof(Longitude), typeof(decimal), typeof(HerePlacesAutocompleteControl), 0.0m,
            defaultBindingMode: BindingMode.TwoWay,
            validateValue: null,
            propertyChanged: LongitudePropertyChanged, coerceValue: null);

        public static readonly BindableProperty HereMapsResultTypesProperty = BindableProperty.Create(
            nameof(HereMapsResultTypes), typeof(string), typeof(HerePlacesAutocompleteControl), "", BindingMode.TwoWay);

        /// <summary>
        /// Starts at the shared default page size and is passed unchanged to every search.
        /// </summary>
        public static readonly BindableProperty HereMapsPageSizeProperty = BindableProperty.Create(
            nameof(HereMapsPageSize), typeof(int), typeof(HerePlacesAutocompleteControl), Common.CeriumConstants.MapsDefaultPageSize, BindingMode.TwoWay);

        public static readonly BindableProperty HereMapsPlacesAutoSuggestUrlProperty = BindableProperty.Create(
            nameof(HereMapsPlacesAutoSuggestUrl), typeof(string), typeof(HerePlacesAutocompleteControl), "", BindingMode.TwoWay);

        public static BindableProperty HereMapsLocationInProperty = BindableProperty.Create(
            nameof(HereMapsLocationIn), typeof(string), typeof(HerePlacesAutocompleteControl), "",
            defaultBindingMode: BindingMode.TwoWay,
            validateValue: null,
            propertyChanged: HereMapsLocationInPropertyChanged, coerceValue: null);


        public static readonly BindableProperty HereMapsAppIdProperty = BindableProperty.Create(
            nameof(HereMapsAppId), typeof(string), typeof(HerePlacesAutocompleteControl), "", BindingMode.TwoWay);

        public static readonly BindableProperty HereMapsAppCodeProperty = BindableProperty.Create(
            nameof(HereMapsAppCode), typeof(string), typeof(HerePlacesAutocompleteControl), "", BindingMode.TwoWay);


        public decimal Latitude
        {
            get { return (decimal)GetValue(LatitudeProperty); }
            set { SetValue(LatitudeProperty, value); }
        }

        public decimal Longitude
        {
            get { return (decimal)GetValue(LongitudeProperty); }
            set { SetValue(LongitudeProperty, value); }
        }
        public string HereMapsResultTypes
        {
            get { return (string)GetValue(HereMapsResultTypesProperty); }
            set { SetValue(HereMapsResultTypesProperty, value); }
        }
        public int HereMapsPageSize
        {
            get { return (int)GetValue(HereMapsPageSizeProperty); }
            set { SetValue(HereMapsPageSizeProperty, value); }
        }

        public string HereMapsPlacesAutoSuggestUrl
        {
            get { return (string)GetValue(HereMapsPlacesAutoSuggestUrlProperty); }
            set { SetValue(HereMapsPlacesAutoSuggestUrlProperty, value); }
        }
        public string HereMapsLocationIn
        {
            get { return (string)GetValue(HereMapsLocationInProperty); }
            set { SetValue(HereMapsLocationInProperty, value); }
        }

        public string HereMapsAppId
        {
            get { return (string)GetValue(HereMapsAppIdProperty); }
            set { SetValue(HereMapsAppIdProperty, value); }
        }
        public string HereMapsAppCode
        {
            get { return (string)GetValue(HereMapsAppCodeProperty); }
            set { SetValue(HereMapsAppCodeProperty, value); }
        }

        /// <summary>
        /// Xamarin.Forms calls this only when the stored value actually changes. Picking a result
        /// with the same latitude as before therefore runs no latitude callbacks.
        /// </summary>
        private static void LatitudePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Callbacks run in the order they were registered. Each receives only the new value;
            // oldValue is not passed on.
            foreach (var f in ((HerePlacesAutocompleteControl)bindable).LatitudeChangeFunctions)
            {
                f((decimal)newValue);
            }
        }

        private static void LongitudePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            foreach (var f in ((HerePlacesAutocompleteControl)bindable).LongitudeChangeFunctions)
            {
                f((decimal)newValue);
            }
        }


        private static void HereMapsLocationInPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var val = newValue?.ToString();
        }

        /// <summary>
        /// Each instance holds its own lists, and its constructor assigns a fresh empty list to
        /// each.
        /// </summary>
        private List<Action<decimal>> LatitudeChangeFunctions;

        private List<Action<decimal>> LongitudeChangeFunctions;

        /// <summary>
        /// No removal method exists. Registering the same action twice makes it run twice per
        /// change.
        /// </summary>
        public void RegisterActionsForLatitudeChange(Action<decimal> action)
        {
            LatitudeChangeFunctions.Add(action);
        }

        public void RegisterActionsForLongitudeChange(Action<decimal> action)
        {
            LongitudeChangeFunctions.Add(action);
        }

        public HerePlacesAutocompleteControl()
        {
            InitializeComponent();
            _viewModel = new HerePlacesAutocompleteControlViewModel();
            // The XAML binds ShowSearchedResults and HereMapsPlacesResult against this view model.
            // It is set on the content, so bindings set on this control resolve against the page.
            Content.BindingContext = _viewModel;
            // The callback lists are created here. The Register methods and the change handlers
            // must not be reached before this point.
            LatitudeChangeFunctions = new List<Action<decimal>>();
            LongitudeChangeFunctions = new List<Action<decimal>>();
        }

        /// <summary>
        /// Null or empty text, such as after clearing the bar, hides the results instead of
        /// searching. Any other change starts a search. The HereMaps* values are read on each call,
        /// so changing one affects only later keystrokes.
        /// </summary>
        private void OnSearchBarTextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
                _viewModel.ShowSearchedResults = false;
            else
                _viewModel.SearchHereMap(e.NewTextValue, HereMapsAppId, HereMapsAppCode,
                    HereMapsPlacesAutoSuggestUrl, HereMapsLocationIn, HereMapsResultTypes, HereMapsPageSize);
        }

        private void List_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var data = e.SelectedItem;
            // A selection that is null, as when the selection is cleared, or of another type
            // leaves item null. Both coordinates then fall back to 0.0m.
            var item = data as Contracts.Dtos.HereMapsPlacesResult.HereMapsPlacesDto;
            // The first entry of Position becomes Latitude and the last becomes Longitude. For
            // example, a position of [52.5, 13.4] gives Latitude 52.5 and Longitude 13.4. Latitude
            // is set first, so latitude callbacks that read Longitude still see the previous
            // value.
            Latitude = item?.Position.FirstOrDefault() ?? 0.0m;
            Longitude = item?.Position.LastOrDefault() ?? 0.0m;
            // The list is hidden after both coordinates have been written and their callbacks have
            // run.
            _viewModel.ShowSearchedResults = false;
        }
    }
}
