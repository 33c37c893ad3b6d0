using Syretia.Samarium;
using Syretia.Samarium.ViewBases;

namespace Syretia.Cerium.Views.Main
{
    /// <summary>
    /// The uploads of the member's workflows.
    /// </summary>
    public class UploadView : UploadsViewBase
    {
        public UploadView() : base(SyretiaStatusBarType.Toolbar)
        {
            AddContent(MyUploadsView);
        }

        /// <summary>
        /// The page listens for no messages.
        /// </summary>
        protected override void SubscribeToMessages()
        {
        }
    }
}
