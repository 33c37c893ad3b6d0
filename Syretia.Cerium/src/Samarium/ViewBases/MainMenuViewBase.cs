/*
 * Builds the main menu as a vertical, zero-spacing StackLayout holding a header, an item list and
 * a footer, then replaces the inherited Content with it. Bindable properties carry profile, driver
 * and menu data: each static change callback forwards to a virtual instance handler that pushes
 * the value into the header, rebuilds the item list, or hands the logout command to the footer.
 * The base is built with no bar, and the menu subscribes to no messages.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Windows.Input;
using Syretia.Samarium.Controls;
using Syretia.Samarium.Resourcing;

namespace Syretia.Samarium.ViewBases
{
    public class MainMenuViewBase : SyretiaViewBase
    {
        #region Bindings Declaration
        /// <summary>
        /// Each property pairs its name with the static callback below that forwards changes to a
        /// virtual handler; overriding that handler changes where the value goes.
        /// </summary>
        public static readonly BindableProperty ProfileImageProperty =
            CreateBindableProperty<ImageSource>("ProfileImage", OnProfileImageChanged);
        public static readonly BindableProperty UserNameProperty =
           CreateBindableProperty<string>("UserName", OnUserNameChanged);
        public static readonly BindableProperty UserDetailsProperty =
           CreateBindableProperty<string>("UserDetails", OnUserDetailsChanged);
        public static readonly BindableProperty DriverCompanyProperty =
           CreateBindableProperty<string>("DriverCompany", OnDriverCompanyChanged);
        public static readonly BindableProperty DriverVehicleProperty =
           CreateBindableProperty<string>("DriverVehicle", OnDriverVehicleChanged);
        public static readonly BindableProperty DriverLicencePlateProperty =
          CreateBindableProperty<string>("DriverLicencePlate", OnDriverLicencePlateChanged);
        public static readonly BindableProperty MenuItemsProperty =
            CreateBindableProperty<List<MainMenuItem>>("MenuItems", OnMenuItemsChanged);

        public static readonly BindableProperty LogoutCommandProperty =
          CreateBindableProperty<ICommand>("LogoutCommand", OnLogoutCommandChanged);
        #endregion
        /// <summary>
        /// Left empty because this menu reacts only to its bindable properties; it still runs from
        /// the base constructor.
        /// </summary>
        protected override void SubscribeToMessages()
        {

        }
        /// <summary>
        /// Field initializers run before the base constructor, so these exist by the time
        /// Initialize builds the layout.
        /// </summary>
        readonly MainMenuHeader _menuHeader = new MainMenuHeader();
        readonly StackLayout _menuList = new StackLayout() { };
        readonly MainMenuFooter footer = new MainMenuFooter() { IconSource = SyretiaResources.Imaging.LogoutIcon };
        readonly StackLayout _menuView = new StackLayout() { };

        /// <summary>
        /// None matches none of the base constructor's bar branches, so no bar is added and
        /// RenderedBarHeight stays 0.
        /// </summary>
        public MainMenuViewBase() : base(SyretiaStatusBarType.None)
        {
            Initialize();
        }

        /// <summary>
        /// Header, list and footer are stacked top to bottom in the order their setup methods run.
        /// </summary>
        protected void Initialize()
        {
            VerticalOptions = LayoutOptions.FillAndExpand;
            SetupHeader();
            SetupList();
            SetupFooter();
            SetupMainMenu();
            Content = _menuView;
        }

        private void SetupHeader()
        {
            _menuView.Children.Add(_menuHeader);
        }

        private void SetupList()
        {
            _menuList.Style = SyretiaResources.Get<Style>("MainMenuList");
            // This colours the whole _menuView, not just the list.
            _menuView.BackgroundColor = SyretiaResources.Get<Color>("SamariumSecondaryColor");
            _menuView.Children.Add(_menuList);
        }
        private void SetupFooter()
        {
            // A fixed value; nothing in this class changes it later.
            footer.Environment = "Production";
            _menuView.Children.Add(footer);
        }

        private void SetupMainMenu()
        {
            _menuView.Orientation = StackOrientation.Vertical;
            _menuView.Spacing = 0;
        }


        #region Property Changes
        public ImageSource ProfileImage
        {
            get { return (ImageSource)GetValue(ProfileImageProperty); }
            set { SetValue(ProfileImageProperty, value); }
        }

        /// <summary>
        /// The static callbacks cast to MainMenuViewBase. Each property's declaringType is
        /// SyretiaViewBase, so this cast only holds for properties used on this class.
        /// </summary>
        static void OnProfileImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((MainMenuViewBase)bindable).OnProfileImageChanged(oldValue, newValue);
        }

        /// <summary>
        /// Each handler of this kind casts newValue to the property's declared type and assigns it
        /// to the header with no other check.
        /// </summary>
        protected virtual void OnProfileImageChanged(object oldValue, object newValue)
        {
            _menuHeader.ProfileImage = (ImageSource)newValue;
        }

        public string UserName
        {
            get { return (string)GetValue(UserNameProperty); }
            set { SetValue(UserNameProperty, value); }
        }

        static void OnUserNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((MainMenuViewBase)bindable).OnUserNameChanged(oldValue, newValue);
        }

        protected virtual void OnUserNameChanged(object oldValue, object newValue)
        {
            _menuHeader.UserName = (string)newValue;
        }

        public string UserDetails
        {
            get { return (string)GetValue(UserDetailsProperty); }
            set { SetValue(UserDetailsProperty, value); }
        }

        static void OnUserDetailsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((MainMenuViewBase)bindable).OnUserDetailsChanged(oldValue, newValue);
        }

        protected virtual void OnUserDetailsChanged(object oldValue, object newValue)
        {
            _menuHeader.UserDetails = (string)newValue;
        }

        public string DriverCompany
        {
            get { return (string)GetValue(DriverCompanyProperty); }
            set { SetValue(DriverCompanyProperty, value); }
        }

        static void OnDriverCompanyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((MainMenuViewBase)bindable).OnDriverCompanyChanged(oldValue, newValue);
        }

        protected virtual void OnDriverCompanyChanged(object oldValue, object newValue)
        {
            _menuHeader.DriverCompany = (string)newValue;
        }

        public string DriverVehicle
        {
            get { return (string)GetValue(DriverVehicleProperty); }
            set { SetValue(DriverVehicleProperty, value); }
        }

        static void OnDriverVehicleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((MainMenuViewBase)bindable).OnDriverVehicleChanged(oldValue, newValue);
        }

        protected virtual void OnDriverVehicleChanged(object oldValue, object newValue)
        {
            _menuHeader.DriverVehicle = (string)newValue;
        }

        public string DriverLicencePlate
        {
            get { return (string)GetValue(DriverLicencePlateProperty); }
            set { SetValue(DriverLicencePlateProperty, value); }
        }

        static void OnDriverLicencePlateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((MainMenuViewBase)bindable).OnDriverLicencePlateChanged(oldValue, newValue);
        }

        protected virtual void OnDriverLicencePlateChanged(object oldValue, object newValue)
        {
            _menuHeader.DriverLicencePlate = (string)newValue;
        }

        public List<MainMenuItem> MenuItems
        {
            get { return (List<MainMenuItem>)GetValue(MenuItemsProperty); }
            set { SetValue(MenuItemsProperty, value); }
        }

        static void OnMenuItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((MainMenuViewBase)bindable).OnMenuItemsChanged(oldValue, newValue);
        }

        /// <summary>
        /// Clears before adding, so every new list replaces the old items. The callback fires only
        /// when the reference changes, so editing the same List and setting it again does not
        /// rebuild; newValue must be non-null or the foreach throws.
        /// </summary>
        protected virtual void OnMenuItemsChanged(object oldValue, object newValue)
        {
            ClearAllItems();
            foreach (MainMenuItem menuitem in (List<MainMenuItem>)newValue)
            {
                AddMenuItem(menuitem);
            }
        }

        public ICommand LogoutCommand
        {
            get { return (ICommand)GetValue(LogoutCommandProperty); }
            set { SetValue(LogoutCommandProperty, value); }
        }

        static void OnLogoutCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((MainMenuViewBase)bindable).OnLogoutCommandChanged(oldValue, newValue);
        }

        protected virtual void OnLogoutCommandChanged(object oldValue, object newValue)
        {
            // The footer receives the command itself; the menu never invokes it.
            footer.LogoutCommand = (ICommand)newValue;
        }

        #endregion

        #region handlers
        /// <summary>
        /// The dynamic cast moves type checking to run time: the add succeeds only when the
        /// object's runtime type converts to View, and otherwise a runtime binder exception is
        /// thrown.
        /// </summary>
        public void AddMenuItem(Syretia.Samarium.ViewModels.MainMenuItemViewModel newMenuItem)
        {
            _menuList.Children.Add((dynamic)newMenuItem);
        }
        /// <summary>
        /// Used by OnMenuItemsChanged; appends after the existing items.
        /// </summary>
        void AddMenuItem(MainMenuItem newMenuItem)
        {
            _menuList.Children.Add(newMenuItem);
        }

        /// <summary>
        /// Only the item list is cleared; the header and footer stay.
        /// </summary>
        private void ClearAllItems()
        {
            _menuList.Children.Clear();
        }

        public override void Genisis()
        {
            //Not used here
        }

        #endregion
    }
}
