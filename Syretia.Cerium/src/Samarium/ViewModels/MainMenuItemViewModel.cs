using GalaSoft.MvvmLight;

namespace Syretia.Samarium.ViewModels
{
    /// <summary>
    /// An entry of the main menu.
    /// </summary>
    public class MainMenuItemViewModel : ViewModelBase
    {
    }
}
