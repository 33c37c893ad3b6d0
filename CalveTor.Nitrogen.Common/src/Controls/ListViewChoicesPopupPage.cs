/*
 * Builds a modal page that lists choices under a colored header with a Close label, above a search
 * bar that filters the list as text changes. Assigning ItemSource decides whether the search bar
 * shows and resets the list to the full set; typing then narrows it through FilterList. Selecting
 * a row raises SelectedItemChanged, while tapping a row or Close pops the modal page. The header
 * views bind to this page's bindable color and text properties. The same file defines a float
 * point type and a signature pad view whose image, points and blank state come from delegates set
 * through SetInternals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Controls
{
	public class ListViewChoicesPopupPage : ContentPage, IPageActions
	{
		public const string HeaderBackgroundColorPropertyName = "HeaderBackgroundColor";

		/// <summary>
		/// The default color is read from the container's styling service once, when the static
		/// fields are initialized.
		/// </summary>
		public static readonly BindableProperty HeaderBackgroundColorProperty =
			BindableProperty.Create(HeaderBackgroundColorPropertyName,
			                        typeof(Color),
			                        typeof(ListViewChoicesControl), Container.Current.Resolve<IStylingResourceService>().ListViewChoicesControlPopupHeaderBackgroundColor);


		public const string HeaderForegroundColorPropertyName = "HeaderForegroundColor";

		public static readonly BindableProperty HeaderForegroundColorProperty =
			BindableProperty.Create(HeaderForegroundColorPropertyName,
			                        typeof(Color),
			                        typeof(ListViewChoicesControl), Container.Current.Resolve<IStylingResourceService>().ListViewChoicesControlPopupHeaderForegroundColor);


		public const string HeaderAccentColorPropertyName = "HeaderAccentColor";

		public static readonly BindableProperty HeaderAccentColorProperty =
			BindableProperty.Create(HeaderAccentColorPropertyName,
			                        typeof(Color),
			                        typeof(ListViewChoicesControl), Container.Current.Resolve<IStylingResourceService>().ListViewChoicesControlPopupHeaderAccentColor);
		
		public const string HeaderTextPropertyName = "HeaderText";

		/// <summary>
		/// Defaults to null; the header label binds to it, so setting HeaderText after construction
		/// still updates the label.
		/// </summary>
		public static readonly BindableProperty HeaderTextProperty =
			BindableProperty.Create(HeaderTextPropertyName,
			                        typeof(string),
			                        typeof(ListViewChoicesControl), null);

		public event EventHandler<SelectedItemChangedEventArgs> SelectedItemChanged;

		private readonly ListView _listView;
		/// <summary>
		/// Full, unfiltered choices; FilterList always starts from this set, so an earlier filter
		/// never narrows a later one.
		/// </summary>
		private IEnumerable<object> _itemSource;
		private readonly SearchBar _searchbar;

		private bool _isFilterable;

		/// <summary>
		/// The argument only sets the initial search bar visibility; assigning ItemSource later
		/// replaces it based on item count.
		/// </summary>
		public ListViewChoicesPopupPage(bool filiterable)
		{
			var stylingService = Container.Current.Resolve<IStylingResourceService>();

			_searchbar = new SearchBar { Placeholder = "Search" };
			// Typing and the search button both re-run the filter on the current text, so results
			// follow each keystroke.
			_searchbar.TextChanged += (sender, e) => FilterList(_searchbar.Text);
			_searchbar.SearchButtonPressed += (sender, e) => FilterList(_searchbar.Text);

			_listView = CreateChoicesListView();

			var grid = GetMainGrid();

			// Header goes in row 0, search bar in row 1 and list in row 2, matching the Auto,
			// Auto, Star rows of GetMainGrid.
			grid.Children.Add(GetHeader(), 0, 0);
			grid.Children.Add(_searchbar, 0, 1);
			grid.Children.Add(_listView, 0, 2);

			grid.Padding = stylingService.GetDefaultPagePadding();
				
			// Runs after _searchbar exists, so the setter applies visibility as well as storing
			// the flag.
			IsFilterable = filiterable;

			Content = grid;
		}

		public Color HeaderBackgroundColor
		{
			get { return (Color)GetValue(HeaderBackgroundColorProperty); }
			set { SetValue(HeaderBackgroundColorProperty, value); }
		}

		public Color HeaderForegroundColor
		{
			get { return (Color)GetValue(HeaderForegroundColorProperty); }
			set { SetValue(HeaderForegroundColorProperty, value); }
		}

		public Color HeaderAccentColor
		{
			get { return (Color)GetValue(HeaderAccentColorProperty); }
			set { SetValue(HeaderAccentColorProperty, value); }
		}
		
		public string HeaderText
		{
			get { return (string)GetValue(HeaderTextProperty); }
			set { SetValue(HeaderTextProperty, value); }
		}

		/// <summary>
		/// A filterable list puts focus in the search bar so typing can start at once; otherwise
		/// focus is removed.
		/// </summary>
		public void OnNavigatingTo()
		{
			if (_isFilterable)
				_searchbar.Focus();
			else
				_searchbar.Unfocus();
		}

		public void OnNavigatingFrom()
		{
		}

		public IEnumerable<object> ItemSource
		{
			get { return _itemSource; }
			set
			{
				_itemSource = value;

				// A null source is stored, but the list view and filterability keep their previous
				// state.
				if (_itemSource == null) return;

				// Ten or more items show the search bar: 12 items show it, 9 hide it. Count()
				// enumerates the whole sequence.
				IsFilterable = _itemSource.Count() >= 10;

				// Null shows the full set and drops any filter left over from a previous source.
				FilterList(null);
			}
		}

		public object SelectedItem
		{
			get { return _listView.SelectedItem; }
			set { _listView.SelectedItem = value; }
		}

		public DataTemplate ItemTemplate
		{
			get { return _listView.ItemTemplate; }
			set { _listView.ItemTemplate = value; }
		}

		public bool IsFilterable
		{
			get { return _isFilterable; }
			set
			{
				_isFilterable = value;

				// Stores the flag even without a search bar and applies visibility only when one
				// exists.
				if (_searchbar == null) return;

				_searchbar.IsVisible = value;
			}
		}

		private void FilterList(string filter)
		{
			_listView.BeginRefresh();

			// Blank or whitespace text restores the full set.
			if (string.IsNullOrWhiteSpace(filter))
				_listView.ItemsSource = _itemSource;
			else if (_itemSource != null)
			{
				// Matching lowers both sides for a case-insensitive substring test: filter "Ab"
				// becomes "ab" and matches an item whose text is "Cabbage".
				var filterLower = filter.ToLower();

				// Where is lazy, so the predicate runs when the list view enumerates the result.
				_listView.ItemsSource = _itemSource.Where(x =>
				                                          	{
				                                          		var current = string.Empty;

				                                          		// IFilterable items match on FilterableValue; all
				                                          		// other items match on their ToString text.
				                                          		if (x is IFilterable)
				                                          			current = (x as IFilterable).FilterableValue.ToLower();
				                                          		else
				                                          			current = x.ToString().ToLower();

				                                          		return current.Contains(filterLower);
				                                          	});
			}

			_listView.EndRefresh();
		}

		private async Task PopModal()
		{			
			// Pops this modal page without animation, passing the task through ContinueWithSafely
			// before awaiting it.
			await Navigation.PopModalAsync(false).ContinueWithSafely(null, null, "PopModal").ConfigureAwait(true);
		}

		/// <summary>
		/// Any tap on a row closes the page; ListViewOnItemSelected reports the selection
		/// separately.
		/// </summary>
		private async void ListViewItemTapped(object sender, ItemTappedEventArgs e)
		{
			await PopModal();
		}

		private void ListViewOnItemSelected(object sender, SelectedItemChangedEventArgs selectedItemChangedEventArgs)
		{
			OnSelectedItemChanged(selectedItemChangedEventArgs);
		}

		protected virtual void OnSelectedItemChanged(SelectedItemChangedEventArgs e)
		{
		    // Copying the delegate first stops a handler removed between the null check and the
		    // call from causing a NullReferenceException.
		    var handler = SelectedItemChanged;
		    if (handler != null) handler(this, e);
		}

		private static Grid GetMainGrid()
		{
			var grid = new Grid
			           	{
			           		ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
			           		HorizontalOptions = LayoutOptions.FillAndExpand,
			           		VerticalOptions = LayoutOptions.FillAndExpand,
			           		RowSpacing = 0,
			           		Padding = 0,
			           		RowDefinitions =
			           			{
			           				new RowDefinition { Height = GridLength.Auto },
			           				new RowDefinition { Height = GridLength.Auto },
			           				new RowDefinition { Height = GridLength.Star }
			           			}
			           	};

			return grid;
		}

		private ListView CreateChoicesListView()
		{
			// RecycleElement reuses cells across rows, so ItemTemplate cells should take their
			// content from bindings.
			var listView = new ListView(ListViewCachingStrategy.RecycleElement)
			               	{
			               		VerticalOptions = LayoutOptions.FillAndExpand,
			               		HorizontalOptions = LayoutOptions.FillAndExpand,
			               		HasUnevenRows = false,
			               		SeparatorVisibility = SeparatorVisibility.None,
			               		Margin = 5,
			               		IsPullToRefreshEnabled = false
			               	};

			listView.ItemSelected += ListViewOnItemSelected;
			listView.ItemTapped += ListViewItemTapped; 

			var stylingService = Container.Current.Resolve<IStylingResourceService>();
			listView.BackgroundColor = stylingService.ListViewBackgroundColor;

			return listView;
		}

		private View GetHeader()
		{
			var headerGrid = GetHeaderGrid();

			var accent = GetHeaderAccentBoxView();

			// GetHeaderTextLabel already placed the label at column 0, row 0; spanning rows 0 and
			// 1 sets the text beside the Close label.
			Grid.SetRowSpan(GetHeaderTextLabel(headerGrid), 2);

			var closeLabel = GetHeaderCloseLabel();
			Grid.SetRowSpan(closeLabel, 2);

			headerGrid.Children.Add(closeLabel, 1, 0);
			// The accent strip takes row 2 across both columns, beneath the text and the Close
			// label.
			headerGrid.Children.Add(accent, 0, 2);

			Grid.SetColumnSpan(accent, 2);

			return headerGrid;
		}

		private Grid GetHeaderGrid()
		{
			// The text column takes the remaining width and the Close column only what it needs;
			// the third row holds the accent strip.
			var headerGrid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Auto }
				},
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				RowSpacing = 0,
				ColumnSpacing = 0,
				HeightRequest = 60,
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Star },
					new RowDefinition { Height = GridLength.Auto }
				}
			};

			// The binding source is this page, so the header follows HeaderBackgroundColor
			// whatever the BindingContext is.
			headerGrid.SetBinding(BackgroundColorProperty, new Binding(HeaderBackgroundColorPropertyName, BindingMode.Default, null, null, null, this));

			return headerGrid;
		}

		private Label GetHeaderCloseLabel()
		{
			var closeLabel = new Label
			                 	{
			                 		FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button)),
			                 		HorizontalTextAlignment = TextAlignment.End,
			                 		VerticalTextAlignment = TextAlignment.Start,
			                 		BackgroundColor = Color.Transparent,
			                 		Text = "Close",
			                 		Margin = new Thickness(5, 0)
			                 	};
			closeLabel.SetBinding(Label.TextColorProperty, new Binding(HeaderForegroundColorPropertyName, BindingMode.Default, null, null, null, this));
			
			// A tap recognizer makes the Close label act as a button that runs CloseTapped.
			var tgr = new TapGestureRecognizer {Command = new Command(CloseTapped)};
			closeLabel.GestureRecognizers.Add(tgr);

			return closeLabel;
		}

		private Label GetHeaderTextLabel(Grid grid)
		{
			var textLabel = new Label
			                 	{
			                 		LineBreakMode = LineBreakMode.WordWrap,
			                 		FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
			                 		VerticalTextAlignment = TextAlignment.Center,
			                 		HorizontalTextAlignment = TextAlignment.Start,
			                 		BackgroundColor = Color.Transparent,
			                 		Text = HeaderText,
			                 		Margin = new Thickness(5, 0)
			                 	};

			textLabel.SetBinding(Label.TextColorProperty, new Binding(HeaderForegroundColorPropertyName, BindingMode.Default, null, null, null, this));
			// This binding replaces the Text set above and keeps the label in step with
			// HeaderText.
			textLabel.SetBinding(Label.TextProperty, new Binding(HeaderTextPropertyName, BindingMode.Default, null, null, null, this));

			grid.Children.Add(textLabel, 0, 0);

			return textLabel;
		}

		private BoxView GetHeaderAccentBoxView()
		{
			var accent = new BoxView();
			accent.SetBinding(BoxView.ColorProperty, new Binding(HeaderAccentColorPropertyName, BindingMode.Default, null, null, null, this));
			// Height of the accent strip in the header's last row.
			accent.HeightRequest = 5;

			return accent;
		}

		private async void CloseTapped()
		{
			// Removes focus from the search bar before the page is popped.
			_searchbar.Unfocus();

			await PopModal().ConfigureAwait(false);
		}
	}

	public class DrawPoint
	{
		public float X { get; set; }
		public float Y { get; set; }

		public DrawPoint()
		{
		}

		public DrawPoint(float x, float y)
		{
			X = x;
			Y = y;
		}
	}

	public class SignaturePad : View
	{
		/// <summary>
		/// These delegates are null until SetInternals is called, so GetImage, GetDrawPoints and
		/// IsBlank throw NullReferenceException before then.
		/// </summary>
		private Func<System.IO.Stream> _getImageFunc;
		private Func<IEnumerable<DrawPoint>> _getDrawPointsFunc;
		private Func<bool> _isBlankFunc;

		public System.IO.Stream GetImage()
		{
			return _getImageFunc();
		}

		public IEnumerable<DrawPoint> GetDrawPoints()
		{
			return _getDrawPointsFunc();
		}

		public bool IsBlank
		{
			get { return _isBlankFunc(); }
		}

		/// <summary>
		/// Sets the three delegates that GetImage, GetDrawPoints and IsBlank call; calling it again
		/// replaces all three.
		/// </summary>
		public void SetInternals(Func<System.IO.Stream> getImage, Func<IEnumerable<DrawPoint>> getPoints, Func<bool> isBlank)
		{
			_getImageFunc = getImage;
			_getDrawPointsFunc = getPoints;
			_isBlankFunc = isBlank;
		}
	}
}
