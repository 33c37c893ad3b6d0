/*
 * Shows a password reset form whose view model comes from the shared container and serves as its
 * binding context. While the view is navigated to, it routes three messaging events (OTP request
 * success or failure, PIN reset failure) to that view model's handlers. OnNavigatingTo subscribes
 * and then refreshes the view model, and OnNavigatingFrom unsubscribes again.
 */
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Silicon.Common.Contracts.Messages.Event;
using CalveTor.Silicon.ViewModels.Login;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalveTor.Silicon.Views.Login
{
	public partial class UserResetPasswordView : StackLayout, IPageActions
	{
		private readonly UserResetPasswordViewModel _viewModel;

		public UserResetPasswordView ()
		{
			InitializeComponent();

			_viewModel = Container.Current.Resolve<UserResetPasswordViewModel>();

			BindingContext = _viewModel;
		}

		private void SubscribeToMessages()
		{
			// Dropping any earlier subscriptions first means a repeated OnNavigatingTo starts
			// again from none.
			UnsubscribeFromMessages();

			Messaging.Subscribe<RequestPinResetOtpSuccessEvent>(this, _viewModel.HandleRequestPinResetOtpSuccessEvent);
			Messaging.Subscribe<RequestPinResetOtpFailureEvent>(this, _viewModel.HandleRequestPinResetOtpFailureEvent);
			Messaging.Subscribe<ResetUserPinFailureEvent>(this, _viewModel.HandleResetUserPinFailureEvent);
		}

		private void UnsubscribeFromMessages()
		{
			Messaging.Unsubscribe<RequestPinResetOtpSuccessEvent>(this);
			Messaging.Unsubscribe<RequestPinResetOtpFailureEvent>(this);
			Messaging.Unsubscribe<ResetUserPinFailureEvent>(this);
		}

		public void OnNavigatingTo()
		{
			SubscribeToMessages();
			// The handlers are registered before the view model refreshes.
			_viewModel.Refresh();
		}

		public void OnNavigatingFrom()
		{
			// The view model stops receiving these events while the view is not shown.
			UnsubscribeFromMessages();
		}
	}
}
