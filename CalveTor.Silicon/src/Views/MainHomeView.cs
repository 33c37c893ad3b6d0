/*
 * Serves as the home workflows screen: it adds a status bar and a warning label to the page's
 * stack, refuses to start a workflow while no stockyard is selected, and builds each workflow's
 * input parameters from the logged-in user, the stockyard and the application settings. Both the
 * stockyard check and the parameter builder resolve the user service from the container when
 * called, so each reflects whoever is logged in at that moment.
 */
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Carbonite.Portable.Views;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Silicon.ViewModels;
using CalveTor.Silicon.Common.Contracts;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Container = CalveTor.Nitrogen.Common.Data.Container.Container;
using SiliconSettings = CalveTor.Silicon.Common.Contracts.Dtos.SiliconSettings;

namespace CalveTor.Silicon.Views
{
    /// <summary>
    /// Main home view.
    /// </summary>
    public class MainHomeView : WorkflowsPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:CalveTor.Silicon.Views.MainHomeView"/> class.
        /// </summary>
        public MainHomeView() : base(new MainHomeViewModel())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalveTor.Silicon.Views.MainHomeView"/> class.
        /// </summary>
        /// <param name="viewModel">View model.</param>
        public MainHomeView(IWorkflowsViewModel viewModel) : base(viewModel)
        {
        }

        /// <summary>
        /// Adds the content at the top.
        /// This is built for things like status bar, menus, alerts
        /// </summary>
        public override void AddContentAtTop()
        {
            // Add the status bar
            var statusBar = new StatusBarView
            {
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // The status bar is added first, so it sits above the warning label in the stack.
            _stack.Children.Add(statusBar);

            // Add that alert label
            var warningLabel = new Label();
            // Both bindings go by property name against the page's binding context, so the label's
            // text and visibility follow those view model properties.
            warningLabel.SetBinding(Label.TextProperty, nameof(MainHomeViewModel.WarningLabelText));
            warningLabel.SetBinding(Label.IsVisibleProperty, nameof(MainHomeViewModel.IsWarningLabelVisible));
            warningLabel.HorizontalTextAlignment = TextAlignment.Center;
            _stack.Children.Add(warningLabel);

            base.AddContentAboveList();
        }

        protected override void ShowWorkflowPage(StartWorkflowCommand command)
        {
            // Check to make sure we have a stockyard
            var selectedStockyardNodeId = GetSelectedStockyardNodeId();
            // A null node id covers both no logged-in user and a user with no selected stockyard,
            // so either case shows the alert.
            if (!selectedStockyardNodeId.HasValue)
            {
                var alertData = new DisplayAlertData("Cannot start workflow",
                                                     "No stockyard is selected.  Please first select a stockyard by tapping the 'Change Yard' button.",
                                                     "OK");
                DisplayAlertHelper.DisplayAlertOnMainThread(Application.Current.MainPage, alertData);
                // Returning before the base call means no workflow page is opened.
                return;
            }

            base.ShowWorkflowPage(command);
        }

        protected override Dictionary<string, object> GetInputParameters(StartWorkflowCommand command)
        {
            // Determine the input paramters
            var inputParameters = command.InputParameters != null
                ? new Dictionary<string, object>(command.InputParameters)
                : new Dictionary<string, object>();
            // The command's parameters were copied above, so the additions below never change
            // command.InputParameters, though they overwrite any copied entries with the same
            // keys.
            var user = Container.Current.Resolve<IUserManagementService>().GetLoggedInUser();
            // With no logged-in user the copied command parameters are returned unchanged.
            if (user != null)
            {
                inputParameters["UserPersonId"] = user.PersonId;
                inputParameters["UserFirstname"] = user.Firstname;
                inputParameters["UserSurname"] = user.Surname;
                var selectedStockyardNodeId = user.GetSelectedStockyard()?.NodeId;
                // The key is stored even when the node id is null.
                inputParameters["SelectedStockyardNodeId"] = selectedStockyardNodeId;
                // This is null unless the current application settings are a SiliconSettings
                // instance.
                inputParameters["PotassiumUrl"] = (ApplicationInformation.Current?.ApplicationSettings as SiliconSettings)?.PotassiumUrl;

                // PersonId repeats UserPersonId and CompanyNodeId repeats the selected stockyard
                // node id, so a workflow reading either key name gets the same value.
                inputParameters["PersonId"] = user.PersonId;
                inputParameters["CompanyNodeId"] = selectedStockyardNodeId;
            }
            return inputParameters;
        }

        private Guid? GetSelectedStockyardNodeId()
        {
            var user = Container.Current.Resolve<IUserManagementService>().GetLoggedInUser();
            // This gives null when no user is logged in or the user has no selected stockyard.
            return user?.GetSelectedStockyard()?.NodeId;
        }
    }
}
