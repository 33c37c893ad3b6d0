using Syretia.Samarium.ViewBases;

namespace Syretia.Samarium.Messaging.Messages
{
    /// <summary>
    /// Shows the target view (none keeps the current one) and opens or closes the main menu.
    /// </summary>
    public class MainMenuNavigationMessage
    {
        public MainMenuNavigationMessage(SyretiaViewBase targetView, bool showMenu)
        {
            TargetView = targetView;
            ShowMenu = showMenu;
        }

        public SyretiaViewBase TargetView { get; }

        public bool ShowMenu { get; }
    }
}
