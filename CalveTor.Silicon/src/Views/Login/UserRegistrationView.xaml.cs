/*
 * Registration page code-behind that binds to a container-resolved view model and, between
 * OnNavigatingTo and OnNavigatingFrom, forwards RegisterUserFailureEvent messages to that view
 * model's handler.
 */
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Silicon.Common.Contracts.Messages.Event;
using CalveTor.Silicon.ViewModels.Login;
using Xamarin.Forms;

namespace CalveTor.Silicon.Views.Login
{
	public partial class UserRegistrationView : IPageActions
	{
		private readonly UserRegistrationViewModel _viewModel;

		public UserRegistrationView()
		{
			InitializeComponent();

			_viewModel = Container.Current.Resolve<UserRegistrationViewModel>();
			BindingContext = _viewModel;
		}

		private void SubscribeToMessages()
		{
			// Removing any earlier subscription first keeps repeated navigation to this page from
			// registering the failure handler twice.
			UnsubscribeFromMessages();

			Messaging.Subscribe<RegisterUserFailureEvent>(this, _viewModel.HandleRegisterUserFailureEvent);
		}

		private void UnsubscribeFromMessages()
		{
			Messaging.Unsubscribe<RegisterUserFailureEvent>(this);
		}

		public void OnNavigatingTo()
		{
			SubscribeToMessages();
			// Refresh runs after subscribing, so a failure event raised during refresh is still
			// handled.
			_viewModel.Refresh();
		}

		public void OnNavigatingFrom()
		{
			UnsubscribeFromMessages();
		}
	}
}
