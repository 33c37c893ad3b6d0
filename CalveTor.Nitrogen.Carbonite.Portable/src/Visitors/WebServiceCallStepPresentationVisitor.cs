/*
 * Builds the page for a web-service call step. Visit(Presentation) passes on only the web-service
 * call presentations whose step name matches the current step's name.
 * Visit(WebServiceCallStepPresentation) then adds, in order, a caption heading, an activity
 * indicator, the presentation's items, a submit button and a status label. The indicator, button
 * and label all bind by property name to one WebServiceCallStepViewModel, so they show the same
 * call state.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.Controls;
using CalveTor.Nitrogen.Carbonite.Portable.Presenters;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Common.ExtensionMethods;

namespace CalveTor.Nitrogen.Carbonite.Portable.Visitors
{
    internal class WebServiceCallStepPresentationVisitor : StepPresentationVisitor
    {
        /// <summary>
        /// Step instance that supplies the data instances and step definition to the base visitor
        /// and is passed to the view model.
        /// </summary>
        private readonly WebServiceCallStepInstance _currentStepInstance;

        public WebServiceCallStepPresentationVisitor(
            WebServiceCallStepInstance stepInstance,
            WorkflowPresenter presenter,
            WorkflowInstance workflowInstance)
            : base(presenter, workflowInstance)
        {
            this._currentStepInstance = stepInstance;
        }

        protected override IEnumerable<DataInstance> DataInstances => this._currentStepInstance.DataInstances;
        protected override Step CurrentStep => this._currentStepInstance.StepDefinition;
        protected override StepInstance CurrentStepInstance => this._currentStepInstance;

        #region ICarbonVisitor Members

        public override void Visit(Presentation carbonClass)
        {
            foreach (WebServiceCallStepPresentation wscsp in carbonClass.WebServiceCallStepPresentations)
            {
                if (wscsp.WebServiceCallStep.Name == this._currentStepInstance.StepDefinition.Name)
                {
                    wscsp.Accept(this);
                }
            }
        }

        public override void Visit(WebServiceCallStepPresentation carbonClass)
        {
            if (this._currentStepInstance == null)
            {
                return;
            }

            if (carbonClass == null)
            {
                return;
            }

            // The name is checked again because this overload can be reached without going through
            // Visit(Presentation).
            if (!this._currentStepInstance.StepDefinition.Name.Equals(carbonClass.WebServiceCallStep.Name))
            {
                return;
            }

            // One view model is shared by the activity indicator, the submit button and the status
            // label.
            var viewModel = new WebServiceCallStepViewModel(this._currentStepInstance, this.WorkflowInstance, carbonClass);

            this.AddPageHeading(carbonClass);
            this.AddActivityIndicator(viewModel);
            // Every item is visited whatever its DisplayArea, and the visits are not wrapped, so
            // an exception from an item reaches the caller without added context.
            foreach (PresentationItem p in carbonClass.PresentationItems)
            {
                p.Accept(this);
            }
            this.AddSubmitButton(carbonClass, viewModel);
            this.AddStatusLabel(viewModel);
        }

        #endregion

        private void AddStatusLabel(WebServiceCallStepViewModel viewModel)
        {
            var carbonLabel = new CarbonLabel { BindingContext = viewModel };
            // Binding paths are plain strings, so renaming Status, IsBusy, SubmitCommand or
            // CanSubmit on the view model would leave these bindings pointing at nothing.
            carbonLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "Status");
            carbonLabel.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
            this.Page.Children.Add(carbonLabel);
        }

        private void AddActivityIndicator(WebServiceCallStepViewModel viewModel)
        {
            var activityIndicator = new Xamarin.Forms.ActivityIndicator { BindingContext = viewModel };
            activityIndicator.SetBinding(Xamarin.Forms.ActivityIndicator.IsRunningProperty, "IsBusy");
            activityIndicator.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
            this.Page.Children.Add(activityIndicator);
        }

        private void AddSubmitButton(WebServiceCallStepPresentation presentation, WebServiceCallStepViewModel viewModel)
        {
            var submitButton = new CarbonButton { Text = presentation.SubmitActionText, BindingContext = viewModel };
            submitButton.SetBinding(Xamarin.Forms.Button.CommandProperty, "SubmitCommand");
            // IsEnabled follows CanSubmit, so the button is enabled or disabled as that view model
            // property changes.
            submitButton.SetBinding(Xamarin.Forms.VisualElement.IsEnabledProperty, "CanSubmit");
            // The style id comes from the step name, the same one the heading uses in
            // AddPageHeading.
            submitButton.ApplyTypeAndCarbonNameAsStyleId(presentation.WebServiceCallStep.Name);
            this.Page.Children.Add(submitButton);
        }

        private void AddPageHeading(WebServiceCallStepPresentation presentation)
        {
            // With no caption, no heading is added and the activity indicator becomes the first
            // control on the page.
            if (string.IsNullOrEmpty(presentation.Caption))
            {
                return;
            }

            var carbonLabel = new CarbonLabel
                              {
                                  Text = presentation.Caption,
                                  FontSize = Xamarin.Forms.Device.GetNamedSize(Xamarin.Forms.NamedSize.Large, typeof(Xamarin.Forms.Label))
                              };
            carbonLabel.ApplyTypeAndCarbonNameAsStyleId(presentation.WebServiceCallStep.Name);
            this.Page.Children.Add(carbonLabel);
        }
    }
}
