/*
 * Lists workflows and launches the chosen one: the constructor binds the page to a workflows view
 * model, builds a vertical stack from overridable hooks and subscribes to messenger events. A
 * StartWorkflowCommand message opens a modal workflow view for the logged-in subject, using the
 * experience configuration, location and input parameters supplied by overridable methods, while a
 * DisplayAboutAlert message shows an alert on this page. Subclasses add content by overriding the
 * Add hooks, whose call order in BuildPage fixes where it appears.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.Views;

namespace CalveTor.Nitrogen.Carbonite.Portable.Views
{
	public partial class WorkflowsPage : ContentPage
	{
		readonly IWorkflowsViewModel _workflowsViewModel;
		protected StackLayout _stack;
		WorkflowListView _view;
		public WorkflowExperienceConfiguration ExperienceConfiguration { get; set; }

		/// <summary>
		/// The parameterless constructor creates its own WorkflowsViewModel.
		/// </summary>
		public WorkflowsPage() : this(new WorkflowsViewModel())
		{
		}

		public WorkflowsPage(IWorkflowsViewModel viewModel)
		{
			InitializeComponent();

			_workflowsViewModel = viewModel;

			// Controls added in BuildPage inherit this binding context, so their BasePadding and
			// IsBusy bindings read from the view model.
			BindingContext = _workflowsViewModel;

			BuildPage();

			SubscribeToMessages();
		}

		void BuildPage()
		{
			_stack = new StackLayout{VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand};
			_stack.SetBinding(StackLayout.PaddingProperty, "BasePadding");

			AddContentAtTop();

			AddActivityIndicator();

			AddContentAboveList();

			AddWorkflowList();

			AddContentBelowList();

			AddContentAtEnd();

			Content = _stack;
		}

		protected virtual void AddWorkflowList()
		{
			_view = new WorkflowListView(_workflowsViewModel);

			_stack.Children.Add(_view);
		}

		protected virtual void AddActivityIndicator()
		{
			var busyIndicator = new ActivityIndicator
			{
				VerticalOptions = LayoutOptions.FillAndExpand, 
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
			// Bound to IsBusy for both running and visibility, so the indicator shows only while
			// the view model is busy.
			busyIndicator.SetBinding(IsVisibleProperty, "IsBusy");
			_stack.Children.Add(busyIndicator);
		}

		public virtual void AddContentAtTop()
		{}

		public virtual void AddContentAboveList()
		{}

		public virtual void AddContentBelowList()
		{}

		public virtual void AddContentAtEnd()
		{}

		public ICarbonWorkflowSupplier WorkflowSupplier { get; set; }

		private void SubscribeToMessages()
		{
			Messaging.Subscribe<StartWorkflowCommand>(this, ShowWorkflowPage);

            Messaging.Subscribe<DisplayAlertMessage>(this, "DisplayAboutAlert", message => DisplayAlertHelper.DisplayAlert(this, message.Data));
		}

        protected virtual void ShowWorkflowPage(StartWorkflowCommand command)
		{
		    // Navigation and alerts run on the main thread whatever thread delivered the message.
		    Device.BeginInvokeOnMainThread( async () =>
		    {
                var subject = Oxide.Oxide.LoggedInSubjectId;
		        // Without a logged-in subject id no workflow starts; the user is asked to log in
		        // and the method returns.
		        if (string.IsNullOrEmpty(subject))
		        {
		            var alertData = new DisplayAlertData("Cannot start workflow", "The logged in user needs to be refreshed.  Please log in first, then try again.", "OK");
		            
		            await DisplayAlertHelper.DisplayAlert(Application.Current.MainPage, alertData).ConfigureAwait(false);
		            return;
		        }

                // Filled with the default only when unset, so a value assigned beforehand is kept
                // and the default persists for later workflows.
                if (ExperienceConfiguration == null)
                    ExperienceConfiguration = WorkflowExperienceConfiguration.Default;

                var page = GetWorkflowPage(command, subject);

                NavigationPage.SetHasBackButton(page, false);

                // Initialize runs only after the modal push completes, and ConfigureAwait(true)
                // keeps that call on the UI context.
                await Navigation.PushModalAsync(page).ConfigureAwait(true);

		            page.Initialize();
		    });
		}

		/// <summary>
		/// The base version combines the command's workflow with the configuration, location and
		/// parameters from the other overridable methods.
		/// </summary>
		protected virtual WorkflowView GetWorkflowPage(StartWorkflowCommand command, string subjectId)
		{
			var inputParameters = GetInputParameters(command);
			var location = GetLocation();
			return new WorkflowView(command.WorkflowToStart, ExperienceConfiguration, location, inputParameters, subjectId,false);
		}

		protected virtual Dictionary<string, object> GetInputParameters(StartWorkflowCommand command)
		{
			return command.InputParameters;
		}

		protected virtual Common.Location.Contracts.ITrackingLocation GetLocation()
		{
			// Read from the resolved model service at the moment each workflow starts.
			return Container.Current.Resolve<ICarbonModelService>().CurrentLocation;
		}
	}
}
