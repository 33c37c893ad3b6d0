/*
 * A Xamarin.Forms page resolves its view model from the container, binds to it, and forwards four
 * messaging event types to that view model's handlers. Subscriptions are made in OnNavigatingTo
 * and removed in OnNavigatingFrom, so the handlers run only between those two calls. Arriving also
 * sends an application-usability check and refreshes the view model's data.
 */
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Silicon.Common.Contracts.Messages.Event;
using CalveTor.Silicon.ViewModels;
using Xamarin.Forms;
using Messaging = CalveTor.Nitrogen.Common.Helpers.Messaging;

namespace CalveTor.Silicon.Views
{
	public partial class ApplicationInformationView : ContentPage, IPageActions
	{
		#region Fields

		private readonly ApplicationInformationViewModel _viewModel;

		#endregion

		#region Constructors

		public ApplicationInformationView ()
		{
			InitializeComponent ();

			_viewModel = Container.Current.Resolve<ApplicationInformationViewModel> ();
			BindingContext = _viewModel;
		}

		public void OnNavigatingTo()
		{
			SubscribeToMessages ();
			// The check is sent after subscribing so that an ApplicationUsableEvent raised in
			// response can reach the handler.
			ApplicationUsabilityHelper.SendCheckApplicationUsabilityCommand ();
			_viewModel?.RefreshData ();
        }

		public void OnNavigatingFrom()
		{
			UnsubscribeFromMessages ();
		}

		#endregion
		#region Methods
		private void SubscribeToMessages()
		{
			// Clearing first means a second OnNavigatingTo without OnNavigatingFrom does not leave
			// the earlier subscriptions alongside the new ones.
			UnsubscribeFromMessages ();
			Messaging.Subscribe<RefreshWorkflowListSucceededEvent> (this, evt =>
			{
				_viewModel.HandleRefreshWorkflowListSucceededEvent (evt);
			});
			Messaging.Subscribe<RefreshWorkflowListFailedEvent> (this, evt =>
			{
				_viewModel.HandleRefreshWorkflowListFailedEvent (evt);
			});
			Messaging.Subscribe<ApplicationUsableEvent> (this, evt =>
			{
				_viewModel.HandleApplicationUsableEvent (evt);
			});
			Messaging.Subscribe<UserUpdatedEvent> (this, evt =>
			{
				_viewModel.HandleUserUpdatedEvent (evt);
			});
		}

        private void UnsubscribeFromMessages()
        {
			// This list must match the event types subscribed above, or a handler stays active
			// after leaving the page.
			Messaging.Unsubscribe<RefreshWorkflowListSucceededEvent> (this);
			Messaging.Unsubscribe<RefreshWorkflowListFailedEvent> (this);
			Messaging.Unsubscribe<ApplicationUsableEvent> (this);
			Messaging.Unsubscribe<UserUpdatedEvent> (this);
        }
        #endregion
    }
}
