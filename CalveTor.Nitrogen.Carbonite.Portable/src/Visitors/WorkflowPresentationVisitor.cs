/*
 * Finds the workflow presentation that belongs to one workflow on the current device. The
 * constructor picks a presentation target from the runtime platform. Visiting a model selects that
 * target's presentation and then visits that presentation. Visiting a presentation searches its
 * workflow presentations for one whose workflow has the same name.
 */
using CalveTor.Carbon;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Visitors
{
    public class WorkflowPresentationVisitor : CarbonVisitor<WorkflowPresentation>
    {
        private Workflow _workflow;
        private Presentation _presentation;
        protected PresentationTargets _presentationTarget;

        public WorkflowPresentationVisitor(Workflow workflow)
        {
            _workflow = workflow;
            _presentationTarget = GetPresentationTargetForDevice();
        }

        protected static PresentationTargets GetPresentationTargetForDevice()
        {
            return GetValueForPlatform();
        }

        /// <summary>
        /// Any platform other than iOS or Android falls back to the Android phone target.
        /// </summary>
        private static PresentationTargets GetValueForPlatform()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return PresentationTargets.IPhone;
                case Device.Android:
                    return PresentationTargets.AndroidPhone;
                default:
                    return PresentationTargets.AndroidPhone;
                    
            }
        }

        public override WorkflowPresentation Visit(CarbonModel carbonObject)
        {
            _presentation = carbonObject.GetPresentation(_presentationTarget);
            return _presentation.Accept<WorkflowPresentation>(this);
        }

        public override WorkflowPresentation Visit(Presentation carbonObject)
        {
            // Returns the first entry whose name matches, so with duplicate names the earliest
            // entry wins, and returns null if no entry matches.
            foreach (var wp in carbonObject.WorkflowPresentations)
                if (wp.Workflow.Name == _workflow.Name)
                    return wp;
            return null;
        }
    }
}
