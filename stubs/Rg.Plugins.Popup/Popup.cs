// Stand-in for Rg.Plugins.Popup.Popup of the Rg.Plugins.Popup package (its Android build): the
// start-up call of the package, made by the activity with itself and its saved state. Popups are
// shown as modal pages here (see PopupNavigation), so there is no popup layer to set up.
namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static void Init(object context, object bundle)
        {
        }
    }
}
