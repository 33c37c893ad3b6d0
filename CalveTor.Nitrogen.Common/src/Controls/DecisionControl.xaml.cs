/*
 * Yes/no choice view with three states held in the two-way nullable IsDecisionYes: null means
 * nothing is chosen yet, true means yes and false means no. The yes and no tap commands set the
 * value only when doing so changes it. Every change passes through the OnPropertyChanged override
 * to UpdateCheckImages, which sets YesIconSource and NoIconSource so that at most one of them
 * shows the checked image.
 */
using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Controls
{
	public partial class DecisionControl : StackLayout
    {
        #region Eventing

        /// <summary>
        /// Both commands are created lazily on first read and then reused.
        /// </summary>
        private RelayCommand _onYesTappedCommand;
        private RelayCommand _onNoTappedCommand;

        public DecisionControl()
		{
			InitializeComponent ();
		    // The starting null is the property's default and triggers no change handler, so the
		    // constructor sets the icons itself just after this.
		    BindingContext = this;

            // default values
            UpdateCheckImages();
		}

        protected override void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (string.IsNullOrWhiteSpace(propertyName))
            {
                return;
            }

            // Only IsDecisionYes affects the icons. Other properties, including the two icon
            // sources set below, fall through.
            if (propertyName.Equals(nameof(IsDecisionYes)))
            {
                HandleIsDecisionYesChanged();
            }
        }

        private void HandleIsDecisionYesChanged()
        {
            UpdateCheckImages();
        }

        private void UpdateCheckImages()
        {
            // Unset: both boxes show unchecked, as on a fresh control before either tap.
            if (!IsDecisionYes.HasValue)
            {
                YesIconSource = UncheckedIcon;
                NoIconSource = UncheckedIcon;

                return;
            }
            
            // Set: the chosen side shows checked and the other side unchecked. For example, true
            // gives yes checked and no unchecked.
            if (IsDecisionYes.Value)
            {
                YesIconSource = CheckedIcon;
                NoIconSource = UncheckedIcon;
            }
            else
            {
                YesIconSource = UncheckedIcon;
                NoIconSource = CheckedIcon;
            }
        }

        #endregion
        
        #region Properties

        public static readonly BindableProperty IsDecisionYesProperty =
            BindableProperty.Create(nameof(IsDecisionYes), typeof(bool?), typeof(DecisionControl), null, BindingMode.TwoWay);

        public bool? IsDecisionYes
        {
            get { return (bool?) GetValue(IsDecisionYesProperty); }
            set { SetValue(IsDecisionYesProperty, value); }
        }

        public RelayCommand OnYesTappedCommand
        {
            get
            {
                return _onYesTappedCommand ?? (_onYesTappedCommand = new RelayCommand(() =>
                {
                    // A tap on yes when yes is already chosen is ignored; from null or false it
                    // sets true. Neither command checks IsEnabled, and neither can put the value
                    // back to null. Only a setter or a binding can do that.
                    if ((IsDecisionYes.HasValue) && (IsDecisionYes.Value))
                    {
                        return;
                    }

                    IsDecisionYes = true;
                }));
            }
        }

        /// <summary>
        /// Both icon defaults are read from UncheckedIcon once, when the type is initialised.
        /// </summary>
        public static readonly BindableProperty YesIconSourceProperty =
            BindableProperty.Create(nameof(YesIconSource), typeof(ImageSource), typeof(DecisionControl), UncheckedIcon, BindingMode.OneWay);

        public ImageSource YesIconSource
        {
            get { return (ImageSource)GetValue(YesIconSourceProperty); }
            set { SetValue(YesIconSourceProperty, value); }
        }

        public RelayCommand OnNoTappedCommand
        {
            get
            {
                return _onNoTappedCommand ?? (_onNoTappedCommand = new RelayCommand(() =>
                {
                    // Mirror of the yes command: a repeat tap on no is ignored, and null or true
                    // becomes false.
                    if ((IsDecisionYes.HasValue) && (!IsDecisionYes.Value))
                    {
                        return;
                    }

                    IsDecisionYes = false;
                }));
            }
        }

        public static readonly BindableProperty NoIconSourceProperty =
            BindableProperty.Create(nameof(NoIconSource), typeof(ImageSource), typeof(DecisionControl), UncheckedIcon, BindingMode.OneWay);

        public ImageSource NoIconSource
        {
            get { return (ImageSource)GetValue(NoIconSourceProperty); }
            set { SetValue(NoIconSourceProperty, value); }
        }

        /// <summary>
        /// Each read creates a new ImageSource from the embedded image.
        /// </summary>
        private static ImageSource CheckedIcon
        {
            get { return ImageSource.FromResource("CalveTor.Nitrogen.Common.Assets.checkbox_checked.png"); }
        }

        private static ImageSource UncheckedIcon
        {
            get { return ImageSource.FromResource("CalveTor.Nitrogen.Common.Assets.checkbox_unchecked.png"); }
        }

        /// <summary>
        /// Icon width and height each default to 40.
        /// </summary>
        public static readonly BindableProperty IconHeightProperty =
            BindableProperty.Create(nameof(IconHeight), typeof(int), typeof(DecisionControl), 40, BindingMode.OneWay);

        public int IconHeight
        {
            get { return (int)GetValue(IconHeightProperty); }
            set { SetValue(IconHeightProperty, value); }
        }

        public static readonly BindableProperty IconWidthProperty =
            BindableProperty.Create(nameof(IconWidth), typeof(int), typeof(DecisionControl), 40, BindingMode.OneWay);

        public int IconWidth
        {
            get { return (int)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }

        #endregion
    }
}
