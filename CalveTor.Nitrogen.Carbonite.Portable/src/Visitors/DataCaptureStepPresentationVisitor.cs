/*
 * Builds the on-screen page for a data-capture step and can optionally fill it with test data.
 * Visit(Presentation) picks the step presentations whose step matches the current step and hands
 * each to Visit(StepPresentation). That method builds the header first, then the items meant for
 * the page body. AddPageHeader temporarily points the shared Page at other layouts so that the
 * base visitor's item handlers add controls there. When the presenter asks for test data, a
 * background task later inspects Page's children and may call PopulateViewModels, which fills
 * camera, free-text and choice view models with placeholder values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.Controls;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Carbonite.Portable.Presenters;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Controls;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Visitors
{
    internal class DataCaptureStepPresentationVisitor : StepPresentationVisitor
    {
        /// <summary>
        /// Step instance being shown; the DataInstances, CurrentStep and CurrentStepInstance
        /// overrides all read from it.
        /// </summary>
        private readonly DataCaptureStepInstance _currentStepInstance;

        public DataCaptureStepPresentationVisitor(DataCaptureStepInstance stepInstance, WorkflowPresenter presenter, WorkflowInstance workflowInstance)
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
            foreach (StepPresentation stepPresentation in carbonClass.StepPresentations)
            {
                try
                {
                    // Steps are matched by DomainInstanceId here and matched again by Name in
                    // Visit(StepPresentation), so a presentation must pass both checks to be
                    // rendered.
                    if (stepPresentation.DataCaptureStep.DomainInstanceId == this.CurrentStep.DomainInstanceId)
                    {
                        stepPresentation.Accept(this);
                    }
                }
                catch (Exception ex)
                {
                    // Wraps any failure with the step name and caption so the outer exception says
                    // which presentation broke; the original stays as the inner exception.
                    throw new Exception("Error presenting step " + stepPresentation.DataCaptureStep?.Name + " (" + stepPresentation.Caption + ")", ex);
                }
            }
        }

        public override void Visit(StepPresentation carbonClass)
        {
            if (this.CurrentStepInstance == null)
            {
                return;
            }

            if (carbonClass == null)
            {
                return;
            }

            // Name comparison is case-sensitive and ordinal by default, so "Intake" and "intake"
            // are treated as different steps.
            if (!this.CurrentStep.Name.Equals(carbonClass.DataCaptureStep.Name))
            {
                return;
            }

            // The header runs first, so its StaticTitle layout sits in Page above the body items
            // added next.
            this.AddPageHeader(carbonClass);
            // HasFlag selects every item whose DisplayArea includes Page, so an item flagged Page
            // and PageHeaderLeft, for example, is rendered in both places.
            this.VistPresentationItems(carbonClass.PresentationItems.Where(p => p.DisplayArea.HasFlag(PageArea.Page)));

            if (this.Presenter.AutoPopulateWithTestData)
            {
                this.PromtToPopulateWithDummyData();
            }
        }

        private void VistPresentationItems(IEnumerable<PresentationItem> presentationItems)
        {
            foreach (PresentationItem p in presentationItems)
            {
                try
                {
                    p.Accept(this);
                }
                catch (Exception ex)
                {
                    // Names the failing item's runtime type in the wrapper; when the item was
                    // visited from Visit(StepPresentation), the wrapper from Visit(Presentation)
                    // wraps this one in turn.
                    throw new Exception($"Error presenting {p.GetType().Name}", ex);
                }
            }
        }

        private void PromtToPopulateWithDummyData()
        {
            Task.Run(async () =>
        {
            // Waits one second before reading Page.Children, then checks whether any camera,
            // free-string or choices view model still has a null WorkflowDataInstance value; only
            // then is filling offered.
            await Task.Delay(1000);
            if (this.Page.Children.Any(c => c.BindingContext is CarbonImageCameraCaptureViewModel && (c.BindingContext as CarbonImageCameraCaptureViewModel)?.WorkflowDataInstance?.Value == null) ||
                    this.Page.Children.Any(c => c.BindingContext is CarbonFreeStringItemViewModel && (c.BindingContext as CarbonFreeStringItemViewModel)?.WorkflowDataInstance?.Value == null) ||
                    this.Page.Children.Any(c => c.BindingContext is CarbonChoicesViewModel && (c.BindingContext as CarbonChoicesViewModel)?.WorkflowDataInstance?.Value == null))
            {
                if (this.Presenter.AutoPopulatePromptPerPage)
                {
                    var alertData = new DisplayAlertData("Debug Time Saver", "Do you want to populate this page with dummy images?", "Yes, please!", "No, thanks.");
                    // The prompt helper receives PopulateViewModels as its callback instead of the
                    // visitor calling it here.
                    DisplayAlertHelper.PromptUserOnMainThread(Application.Current.MainPage, alertData, this.PopulateViewModels);
                }
                else
                {
                    this.PopulateViewModels();
                }
            }
        });
        }

        /// <summary>
        /// Walks Page's direct children and dispatches on the type of each BindingContext; children
        /// whose context matches none of the three view model types are left as they are.
        /// </summary>
        private void PopulateViewModels()
        {
            foreach (View child in this.Page.Children)
            {
                object bindingContext = child.BindingContext;
                var cameraVM = bindingContext as CarbonImageCameraCaptureViewModel;
                if (cameraVM != null)
                {
                    // Only camera view models without an image path get one. For example, a
                    // workflow id and a new Guid give a file name with a "jpg" extension, which is
                    // resolved to a full path under that workflow's storage.
                    if (string.IsNullOrWhiteSpace(cameraVM.ImagePath))
                    {
                        string fileName = WorkflowStorageHelper.GetFileName(cameraVM.WorkflowInstanceId, Guid.NewGuid(), "jpg");
                        string fullPathToFile = WorkflowStorageHelper.GetFullPathToFile(cameraVM.WorkflowInstanceId, fileName);

                        this.CopyDummyImage(fullPathToFile);

                        cameraVM.SupplyImage(fullPathToFile);
                    }
                    continue;
                }


                var freeStringVM = bindingContext as CarbonFreeStringItemViewModel;
                if (freeStringVM != null)
                {
                    // Overwrites any existing text with "TEST", unlike the camera branch, which
                    // keeps an existing image.
                    freeStringVM.Value = "TEST";
                    continue;
                }


                var carbonChoicesViewModel = bindingContext as CarbonChoicesViewModel;
                if (carbonChoicesViewModel != null)
                {
                    var choicesStackLayout = child as StackLayout;
                    // Expects the choices view to be a StackLayout whose second child is a
                    // StackLayout holding the ChoicesControl first; any other shape leaves the
                    // choice unselected.
                    if (choicesStackLayout != null && choicesStackLayout.Children.Count >= 2)
                    {
                        var choicesControl = (choicesStackLayout.Children[1] as StackLayout)?.Children[0] as ChoicesControl;
                        if (choicesControl != null)
                        {
                            FilterableKeyValuePair<string, string> selectedPair = choicesControl.ItemSource.FirstOrDefault();
                            // Picks the first entry in the control's item source; a pair whose key
                            // is null or empty is not selected.
                            if (!string.IsNullOrEmpty(selectedPair.Key))
                            {
                                carbonChoicesViewModel.SelectedItem = carbonChoicesViewModel.SelectedItem = selectedPair;
                            }
                        }
                    }
                }
            }
        }

        private void CopyDummyImage(string path)
        {
            try
            {
                // Reads the placeholder image embedded in this assembly and writes it through the
                // IFileService resolved from the container.
                using (var imageStream = typeof(DataCaptureStepPresentationVisitor).GetTypeInfo().Assembly.GetManifestResourceStream("CalveTor.Nitrogen.Carbonite.Portable.Assets.placeholder.jpg"))
                {
                    Container.Current.Resolve<IFileService>().WriteImageStream(path, imageStream);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so PopulateViewModels still supplies the path
                // to the view model even if no file was written there.
                Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
            }
        }

        #endregion

        private void AddPageHeader(StepPresentation presentation)
        {
            // Clears the sticky header first so that visiting the step again does not stack a
            // second title above the first.
            this.StickyHeader.Children.Clear();
            if (!string.IsNullOrEmpty(presentation.Caption))
            {
                var carbonLabel = new CarbonLabel
                {
                    Text = presentation.Caption,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center
                };

                carbonLabel.ApplyTypeAndCarbonNameAsStyleId("PageTitle");
                this.StickyHeader.Children.Add(carbonLabel);
            }

            // Saves Page because the visits below add controls to whatever Page currently points
            // to; the finally block restores it even if an item throws.
            var currentPage = this.Page;
            var primaryLayout = new CarbonStackLayout();
            try
            {
                // Left header items are added before right header items, both into the sticky
                // header.
                this.Page = this.StickyHeader;
                this.VistPresentationItems(presentation.PresentationItems.Where(p => p.DisplayArea.HasFlag(PageArea.PageHeaderLeft)));
                this.VistPresentationItems(presentation.PresentationItems.Where(p => p.DisplayArea.HasFlag(PageArea.PageHeaderRight)));

                // Now set it to our primary layout
                this.Page = primaryLayout;
                this.VistPresentationItems(presentation.PresentationItems.Where(p => p.DisplayArea.HasFlag(PageArea.StaticTitle)));
            }
            finally
            {
                this.Page = currentPage;
                // The StaticTitle layout is attached only when some item filled it, so no empty
                // layout is added to the page.
                if (primaryLayout.Children.Any())
                {
                    this.Page.Children.Add(primaryLayout);
                }
            }
        }
    }
}
