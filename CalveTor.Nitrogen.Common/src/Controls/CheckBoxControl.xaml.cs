/*
 * Checkbox view whose XAML binds to the control itself. IsChecked holds the two-way state, and
 * each change to it goes through the OnPropertyChanged override. That override swaps IconSource
 * between the checked and unchecked embedded images, then runs any bound
 * OnIsCheckedChangedCommand. Taps come in through OnTappedCommand, which flips IsChecked only
 * while the control is enabled.
 */
using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Controls
{
	public partial class CheckBoxControl : StackLayout
    {
        #region Eventing

        /// <summary>
        /// Built on the first read of OnTappedCommand and reused after that, so the XAML always
        /// gets the same command instance.
        /// </summary>
        private RelayCommand _onTappedCommand;

        public CheckBoxControl()
		{
			InitializeComponent ();
		    // Binding to itself lets the XAML bind straight to Label, IconSource and the other
		    // properties declared below.
		    BindingContext = this;

            // default values
            IsChecked = false;
            // Assigning false matches the property's default and changes nothing, so the icon is
            // picked here instead of relying on the change handler.
            IconSource = GetCheckBoxIcon();
        }

        /// <summary>
        /// The base call runs first, so listeners are told of the change before the icon and the
        /// command react.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // A null or blank name names no property, so there is nothing to match.
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                return;
            }

            if (propertyName.Equals(nameof(IsChecked)))
            {
                HandleIsCheckedChanged();
            }
        }

        /// <summary>
        /// The icon is updated before the callback runs, so a bound command that reads IconSource
        /// sees the new image. If no command is bound, the call is skipped.
        /// </summary>
        private void HandleIsCheckedChanged()
        {
            IconSource = GetCheckBoxIcon();
            OnIsCheckedChangedCommand?.Execute(null);
        }

        #endregion

        #region Properties

        public static readonly BindableProperty LabelProperty =
            BindableProperty.Create(nameof(Label), typeof (string), typeof (CheckBoxControl), null, BindingMode.OneWay);

        public string Label
        {
            get { return (string) GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBoxControl), false, BindingMode.TwoWay);

        public bool IsChecked
        {
            get { return (bool) GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public RelayCommand OnTappedCommand
        {
            get
            {
                return _onTappedCommand ?? (_onTappedCommand = new RelayCommand(() =>
                {
                    // Taps on a disabled control are ignored. Setting IsChecked directly still
                    // flips the icon and still runs the command.
                    if (IsEnabled)
                    {
                        IsChecked = !IsChecked;
                    }
                }));
            }
        }

        /// <summary>
        /// Each read builds a new ImageSource from the embedded resource.
        /// </summary>
        private static ImageSource CheckedIcon
        {
            get { return ImageSource.FromResource("CalveTor.Nitrogen.Common.Assets.checkbox_checked.png"); }
        }

        private static ImageSource UncheckedIcon
        {
            get { return ImageSource.FromResource("CalveTor.Nitrogen.Common.Assets.checkbox_unchecked.png"); }
        }

        private ImageSource GetCheckBoxIcon()
        {
            if (!IsChecked)
            {
                return UncheckedIcon;
            }

            return CheckedIcon;
        }

        /// <summary>
        /// The default comes from UncheckedIcon once, when the type is initialised, which matches
        /// the unchecked starting state.
        /// </summary>
        public static readonly BindableProperty IconSourceProperty =
            BindableProperty.Create(nameof(IconSource), typeof(ImageSource), typeof(CheckBoxControl), UncheckedIcon, BindingMode.OneWay);

        public ImageSource IconSource
        {
            get { return (ImageSource) GetValue(IconSourceProperty); }
            set { SetValue(IconSourceProperty, value); }
        }

        /// <summary>
        /// Icon width and height each default to 40.
        /// </summary>
        public static readonly BindableProperty IconHeightProperty =
            BindableProperty.Create(nameof(IconHeight), typeof(int), typeof(CheckBoxControl), 40, BindingMode.OneWay);

        public int IconHeight
        {
            get { return (int) GetValue(IconHeightProperty); }
            set { SetValue(IconHeightProperty, value); }
        }

        public static readonly BindableProperty IconWidthProperty =
            BindableProperty.Create(nameof(IconWidth), typeof(int), typeof(CheckBoxControl), 40, BindingMode.OneWay);

        public int IconWidth
        {
            get { return (int) GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }

        public static readonly BindableProperty OnIsCheckedChangedCommandProperty =
            BindableProperty.Create(nameof(OnTappedCommand), typeof(RelayCommand), typeof(CheckBoxControl), null, BindingMode.OneWay);

        public RelayCommand OnIsCheckedChangedCommand
        {
            get { return (RelayCommand)GetValue(OnIsCheckedChangedCommandProperty); }
            set { SetValue(OnIsCheckedChangedCommandProperty, value); }
        }

        public static readonly BindableProperty LabelHorizontalTextAlignmentProperty =
            BindableProperty.Create(nameof(LabelHorizontalTextAlignment), typeof(TextAlignment), typeof(CheckBoxControl), TextAlignment.Start, BindingMode.OneWay);

        public TextAlignment LabelHorizontalTextAlignment
        {
            get { return (TextAlignment)GetValue(LabelHorizontalTextAlignmentProperty); }
            set { SetValue(LabelHorizontalTextAlignmentProperty, value); }
        }

        #endregion
    }
}
