/*
 * Holds what the main menu shows: the member's name and details, and the menu entries. Each setter
 * stores the value, then raises PropertyChanged under the property's name, so views bound to it
 * read it again, even when the same value is set twice.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using Syretia.Samarium.Controls;

namespace Syretia.Samarium.ViewModels
{
    /// <summary>
    /// What the main menu shows: the member and the menu entries.
    /// </summary>
    public class MainMenuViewModel : ViewModelBase
    {
        private string _userName;
        private string _userDetails;
        private List<MainMenuItem> _menuItems;

        public string UserName
        {
            get => _userName;
            set
            {
                _userName = value;
                RaisePropertyChanged(nameof(UserName));
            }
        }

        public string UserDetails
        {
            get => _userDetails;
            set
            {
                _userDetails = value;
                RaisePropertyChanged(nameof(UserDetails));
            }
        }

        /// <summary>
        /// Bound views learn only of a new list being set here; adding to or removing from the
        /// current list raises no change.
        /// </summary>
        public List<MainMenuItem> MenuItems
        {
            get => _menuItems;
            set
            {
                _menuItems = value;
                RaisePropertyChanged(nameof(MenuItems));
            }
        }
    }
}
