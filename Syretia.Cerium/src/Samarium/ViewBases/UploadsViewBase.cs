/*
 * Abstract titled view base that sets the "Uploads" title and creates its own WorkflowUploadsView
 * for each instance.
 */
namespace Syretia.Samarium.ViewBases {
    using Cerium.Views.Main;


    public abstract class UploadsViewBase : TitledViewBase {
        public WorkflowUploadsView MyUploadsView = new WorkflowUploadsView();

        public UploadsViewBase(SyretiaStatusBarType syretiaStatusBarType) : base("Uploads", syretiaStatusBarType) {
            // Initalize runs after the TitledViewBase constructor has completed.
            Initalize();
        }

        protected void Initalize() {
        }

        public override void Genisis() {
        }
    }
}
