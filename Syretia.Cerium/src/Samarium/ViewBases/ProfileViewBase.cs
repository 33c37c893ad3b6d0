/*
 * Abstract view base that creates a Profile instance for each view, and overrides Genisis with an
 * empty body.
 */
namespace Syretia.Samarium.ViewBases {
    using Cerium.Views.Main;

    public abstract class ProfileViewBase : SyretiaViewBase {
        public Profile myProfile = new Profile();

        public ProfileViewBase(SyretiaStatusBarType syretiaStatusBarType) : base(
            syretiaStatusBarType) {
        }

        public override void Genisis() {
        }
    }
}
