using Syretia.Cerium.Contracts;
using Syretia.Samarium;
using Syretia.Samarium.ViewBases;
using CalveTor.Nitrogen.Common.Data.Container;

namespace Syretia.Cerium.Views.Main
{
    /// <summary>
    /// The member's profile, read afresh each time it is shown.
    /// </summary>
    public class ProfileView : ProfileViewBase
    {
        public ProfileView() : base(SyretiaStatusBarType.Toolbar)
        {
            AddContent(myProfile);
        }

        public override void Genisis()
        {
            myProfile.BindingContext = Container.Current.Resolve<IUserManagementService>().GetUser();
        }

        /// <summary>
        /// The page listens for no messages.
        /// </summary>
        protected override void SubscribeToMessages()
        {
        }
    }
}
