/*
 * Hosts the menu and home views by passing both straight to its base class.
 */
using Syretia.Samarium.Controls;
using Syretia.Samarium.ViewBases;



namespace Syretia.Cerium.Views
{
    public class MasterPage : MasterPageBase
    {
        public MasterPage(MainMenuViewBase menu, HomeViewBase home) : base(menu, home)
        {
        }

    }
}
