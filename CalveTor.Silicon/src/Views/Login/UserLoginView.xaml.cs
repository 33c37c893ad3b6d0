/*
 * A login panel that resolves its view model from the container and binds to it. Through the page
 * navigation hooks, it listens for login-failure events only while shown, and it clears the
 * entered details and reloads the user list on each arrival.
 */
using System;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Silicon.Common.Contracts.Messages.Event;
using CalveTor.Silicon.ViewModels.Login;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalveTor.Silicon.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserLoginView : StackLayout, IPageActions
    {
        private readonly UserLoginViewModel _viewModel;

        public UserLoginView()
        {
            InitializeComponent();
            // On Windows Phone the PIN entry shows its text unmasked.
            if (Device.OS == TargetPlatform.WinPhone)
            {
                _pinEntry.IsPassword = false;
            }
            _viewModel = Container.Current.Resolve<UserLoginViewModel>();
            BindingContext = _viewModel;
        }

        public void Refresh()
        {
            _viewModel.ClearDetails();
            _viewModel.RefreshUserList();
        }

        void SubscribeToMessages()
        {
            // Any earlier subscription held by this view is dropped first, so navigating to it
            // again replaces the handler rather than adding another.
            UnsubscribeFromMessages();
            Messaging.Subscribe<UserLoggedInFailureEvent>(this,
                                                          _viewModel.HandleUserLoggedInFailureEvent);
        }

        void UnsubscribeFromMessages()
        {
            Messaging.Unsubscribe<UserLoggedInFailureEvent>(this);
        }

        public void OnNavigatingTo()
        {
            SubscribeToMessages();
            Refresh();
        }

        public void OnNavigatingFrom()
        {
            UnsubscribeFromMessages();
        }
    }
}
