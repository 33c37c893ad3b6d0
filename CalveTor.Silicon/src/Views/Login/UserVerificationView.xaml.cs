/*
 * Code-behind for a login verification page that gets its view model from the shared container and
 * binds the page to it. While the page is being navigated to, three messaging events are routed to
 * that view model's handlers. OnNavigatingTo subscribes and then refreshes the view model, and
 * OnNavigatingFrom removes the subscriptions.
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
    public partial class UserVerificationView : IPageActions, IApplicationKillerPage
    {
        readonly UserVerificationViewModel _viewModel;

        public UserVerificationView()
        {
            InitializeComponent();

            this._viewModel = Container.Current.Resolve<UserVerificationViewModel>();

            this.BindingContext = this._viewModel;
        }

        void SubscribeToMessages()
        {
            // Clearing first means a repeated OnNavigatingTo starts from no subscriptions for
            // these three events.
            this.UnsubscribeFromMessages();

            Messaging.Subscribe<ConfirmPersonExistanceSuccessEvent>(this, this._viewModel.HandleConfirmPersonExistanceSuccessEvent);
            Messaging.Subscribe<ConfirmPersonExistanceFailureEvent>(this, this._viewModel.HandlerConfirmPersonExistanceFailureEvent);
            Messaging.Subscribe<ValidateOTPFailureEvent>(this, this._viewModel.HandlerValidateOTPFailureEvent);
        }
        
        void UnsubscribeFromMessages()
        {
            Messaging.Unsubscribe<ConfirmPersonExistanceSuccessEvent>(this);
            Messaging.Unsubscribe<ConfirmPersonExistanceFailureEvent>(this);
            Messaging.Unsubscribe<ValidateOTPFailureEvent>(this);
        }

        public void OnNavigatingTo()
        {
            // Subscriptions are in place before Refresh runs, so any of these events published
            // during the refresh reach the handlers.
            this.SubscribeToMessages();

            this._viewModel.Refresh();
        }

        public void OnNavigatingFrom()
        {
            this.UnsubscribeFromMessages();
        }
    }
}
