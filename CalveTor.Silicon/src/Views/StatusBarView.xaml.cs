/*
 * Status bar layout that takes its view model from the shared container, sends connection, upload,
 * workflow, login and stockyard messages straight to that view model's handlers, and binds itself
 * to it.
 */
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Silicon.Common.Contracts.Messages.Event;
using CalveTor.Silicon.ViewModels;

namespace CalveTor.Silicon.Views
{
	public partial class StatusBarView : Xamarin.Forms.StackLayout
	{
		readonly StatusBarViewModel _viewModel;

		public StatusBarView()
		{
			InitializeComponent();

			// This must run before SubscribeToMessages, because each subscription passes a handler
			// method of this instance, and a null view model would throw there.
			_viewModel = Container.Current.Resolve<StatusBarViewModel>();

			SubscribeToMessages();

			BindingContext = _viewModel;
		}

		void SubscribeToMessages()
		{
			// The view registers itself as the subscriber, while the view model handles each
			// message.
			Messaging.Subscribe<ConnectionStateChangedEvent>(this, _viewModel.HandleConnectionStateChangedEvent);
			Messaging.Subscribe<WorkflowItemUploadMessage>(this, _viewModel.HandleWorkflowItemUploadMessage);
			Messaging.Subscribe<WorkflowCompletedEvent>(this, _viewModel.HandleWorkflowCompletedEvent);
			Messaging.Subscribe<UserLoggedInSuccessEvent>(this, _viewModel.HandleUserLoggedInSuccessEvent);
			Messaging.Subscribe<SelectedStockyardChangedEvent>(this, _viewModel.HandleSelectedStockyardChangedEvent);
			Messaging.Subscribe<StockyardRefreshStartedEvent>(this, _viewModel.HandleStockyardRefreshStartedEvent);
			Messaging.Subscribe<StockyardRefreshCompletedEvent>(this, _viewModel.HandleStockyardRefeshCompletedEvent);
		}
	}
}
