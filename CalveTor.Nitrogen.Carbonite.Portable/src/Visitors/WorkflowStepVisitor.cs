/*
 * Presents one workflow step through a presenter. It clears the page, chooses a data-capture or
 * web-service-call presentation visitor from the step instance's runtime type, passes that visitor
 * to the model, and scrolls back to the top. Any failure during presenting is rethrown with the
 * workflow name and step name attached.
 */
using System;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.Presenters;

namespace CalveTor.Nitrogen.Carbonite.Portable.Visitors
{
    class WorkflowStepVisitor : CarbonVisitor
    {
        private readonly StepInstance _stepInstance;
        private readonly WorkflowInstance _workflowInstance;
        private readonly WorkflowPresenter _presenter;

        public WorkflowStepVisitor(StepInstance stepInstance, WorkflowPresenter presenter, WorkflowInstance workflowInstance)
        {
            _stepInstance = stepInstance;
            _workflowInstance = workflowInstance;
            _presenter = presenter;
        }

        public override void Visit(CarbonModel carbonObject)
        {
            _presenter.ClearPage();
            // Stays empty when the step matches neither type; then nothing is presented, but the
            // page is still cleared and scrolled.
            var stepName = String.Empty;
            // This is read before the try block, so a failure here is not wrapped by the catch
            // below.
            var instanceWorkFlowType = _workflowInstance.InitiationWorkflow.Name;
            try
            {
                var step = _stepInstance as DataCaptureStepInstance;
                if (step != null)
                {
                    stepName = step.StepDefinition.Name + " (DataCaptureStep)";
                    var presentationVisitor = new DataCaptureStepPresentationVisitor(step, _presenter, _workflowInstance);
                    carbonObject.Accept(presentationVisitor);
                }
                var webServiceStep = _stepInstance as WebServiceCallStepInstance;
                if (webServiceStep != null)
                    {
                    stepName = webServiceStep.StepDefinition.Name + " (WebServiceCallStep)";
                    var presentationVisitor = new WebServiceCallStepPresentationVisitor(webServiceStep, _presenter, _workflowInstance);
                    carbonObject.Accept(presentationVisitor);
                }
            }
            catch (Exception e)
            {
                throw new Exception("Error while presenting " + instanceWorkFlowType + " workflow page for step: " + stepName,e);
            }
            _presenter.ScrollToTop();
        }
    }
}
