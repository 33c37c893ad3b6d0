/*
 * Builds a menu header whose named XAML elements show a background, a logo, a profile image, a
 * user name, user details and three driver fields, each fed by its own bindable property. Each
 * property registers a static change callback that casts the bindable object back to this header
 * and forwards to a protected virtual method, which copies the new value into the matching
 * element. The three driver callbacks also call a shared helper that widens or narrows the user
 * name's grid column span.
 */
using Syretia.Samarium.Resourcing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Samarium.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenuHeader : SyretiaControl
    {

        #region Custom Control initialization

        /// <summary>
        /// InitializeComponent must run first, because it creates the named elements that
        /// CustomInitialization assigns to.
        /// </summary>
        public MainMenuHeader()
        {
            InitializeComponent();
            CustomInitialization();
        }

        /// <summary>
        /// Exposes the header's root grid from the XAML so callers can work with its layout
        /// directly.
        /// </summary>
        public Grid GetGrid()
        {
            return _menuHeaderGrid;
        }

        /// <summary>
        /// Sets the static imagery once per instance; the background width is copied from Width at
        /// construction time, and nothing shown here updates it later.
        /// </summary>
        private void CustomInitialization()
        {
            _backgroundImage.WidthRequest = Width;
            _backgroundImage.Source = SyretiaResources.Imaging.MainMenuHeaderBackground;
            _logo.Source = SyretiaResources.Imaging.MainMenuLogo;
        }

        #endregion

        #region Bindable Properties


        #region Profile Image

        /// <summary>
        /// Changes to this property reach the image element only through OnProfileImageChanged, so
        /// setting _profileImage.Source directly would leave ProfileImage out of step.
        /// </summary>
        public static readonly BindableProperty ProfileImageProperty = CreateBindable<ImageSource>(nameof(ProfileImage), OnProfileImageChanged);

        public ImageSource ProfileImage
        {
            get
            {
                return (ImageSource)GetValue(ProfileImageProperty);
            }
            set
            {
                SetValue(ProfileImageProperty, value);
            }
        }

        /// <summary>
        /// Every static callback in this class assumes the bindable object is a MainMenuHeader,
        /// since the cast throws for any other type.
        /// </summary>
        private static void OnProfileImageChanged(BindableObject bindable, object oldValue, object newValue)
            => ((MainMenuHeader)bindable).OnProfileImageChanged(oldValue, newValue);

        /// <summary>
        /// Virtual so a subclass can change how the new value is shown; a null value clears the
        /// image source.
        /// </summary>
        protected virtual void OnProfileImageChanged(object oldValue, object newValue)
            => _profileImage.Source = (ImageSource)newValue;

        #endregion

        #region User Name

        public static readonly BindableProperty UserNameProperty = CreateBindable<string>(nameof(UserName), OnUserNameChanged);

        public string UserName
        {
            get
            {
                return (string)GetValue(UserNameProperty);
            }
            set
            {
                SetValue(UserNameProperty, value);
            }
        }

        private static void OnUserNameChanged(BindableObject bindable, object oldValue, object newValue)
            => ((MainMenuHeader)bindable).OnUserNameChanged(oldValue, newValue);

        protected virtual void OnUserNameChanged(object oldValue, object newValue)
            => _userName.Text = (string)newValue;

        #endregion

        #region User Details

        public static readonly BindableProperty UserDetailsProperty = CreateBindable<string>(nameof(UserDetails), OnUserDetailsChanged);

        public string UserDetails
        {
            get
            {
                return (string)GetValue(UserDetailsProperty);
            }
            set
            {
                SetValue(UserDetailsProperty, value);
            }
        }

        private static void OnUserDetailsChanged(BindableObject bindable, object oldValue, object newValue)
            => ((MainMenuHeader)bindable).OnUserDetailsChanged(oldValue, newValue);

        protected virtual void OnUserDetailsChanged(object oldValue, object newValue)
            => _userDetails.Text = (string)newValue;

        #endregion

        #region Driver Company

        public static readonly BindableProperty DriverCompanyProperty = CreateBindable<string>(nameof(DriverCompany), OnDriverCompanyChanged);

        public string DriverCompany
        {
            get
            {
                return (string)GetValue(DriverCompanyProperty);
            }
            set
            {
                SetValue(DriverCompanyProperty, value);
            }
        }

        private static void OnDriverCompanyChanged(BindableObject bindable, object oldValue, object newValue)
            => ((MainMenuHeader)bindable).OnDriverCompanyChanged(oldValue, newValue);

        protected virtual void OnDriverCompanyChanged(object oldValue, object newValue)
        {
            _driverCompany.Text = (string)newValue;
            // Company, vehicle and plate all route through the same span update, so the span
            // follows whichever of the three changed most recently.
            UpdateUserNameColumnSpan((string)newValue);
        }

        #endregion

        #region Driver Vehicle

        public static readonly BindableProperty DriverVehicleProperty = CreateBindable<string>(nameof(DriverVehicle), OnDriverVehicleChanged);

        public string DriverVehicle
        {
            get
            {
                return (string)GetValue(DriverVehicleProperty);
            }
            set
            {
                SetValue(DriverVehicleProperty, value);
            }
        }

        private static void OnDriverVehicleChanged(BindableObject bindable, object oldValue, object newValue)
            => ((MainMenuHeader)bindable).OnDriverVehicleChanged(oldValue, newValue);

        protected virtual void OnDriverVehicleChanged(object oldValue, object newValue)
        {
            _driverVehicle.Text = (string)newValue;
            UpdateUserNameColumnSpan((string)newValue);
        }

        #endregion

        #region Driver Licence Plate


        public static readonly BindableProperty DriverLicencePlateProperty = CreateBindable<string>(nameof(DriverLicencePlate), OnDriverLicencePlateChanged);

        public string DriverLicencePlate
        {
            get
            {
                return (string)GetValue(DriverLicencePlateProperty);
            }
            set
            {
                SetValue(DriverLicencePlateProperty, value);
            }
        }

        private static void OnDriverLicencePlateChanged(BindableObject bindable, object oldValue, object newValue)
            => ((MainMenuHeader)bindable).OnDriverLicencePlateChanged(oldValue, newValue);

        protected virtual void OnDriverLicencePlateChanged(object oldValue, object newValue)
        {
            _driverLicencePlate.Text = (string)newValue;
            UpdateUserNameColumnSpan((string)newValue);
        }

        #endregion

        /// <summary>
        /// Lets the user name span three columns when the triggering value is null or empty, and
        /// keeps it to one column otherwise. Only the value just changed is checked, not the other
        /// two driver fields. For example, setting DriverCompany to "A" gives span 1, and then
        /// setting DriverVehicle to "" gives span 3 even though the company text is still shown.
        /// </summary>
        private void UpdateUserNameColumnSpan(string affectingValue)
        {
            if (string.IsNullOrEmpty(affectingValue))
            {
                // A span of 3 lets the name spread over the columns the driver fields would
                // otherwise take.
                Grid.SetColumnSpan(_userName, 3);
            }
            else
            {
                Grid.SetColumnSpan(_userName, 1);
            }
        }

        #endregion
    }
}
