/*
 * Builds the side menu as two groups of items and reports each selection to the rest of the app
 * through Messaging. The constructor fills the groups once, and each item holds either a page type
 * to open or an action to run, which is marked by TypeOfMenuItem. Setting the selected item
 * updates bindings and then sends MasterViewMenuItemSelectedEvent, so whoever receives that event
 * acts on the choice.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Silicon.Common.Common;
using CalveTor.Silicon.Common.Contracts.Dtos;
using CalveTor.Silicon.Common.Contracts.Messages;
using CalveTor.Silicon.Common.Contracts.Messages.Command;
using CalveTor.Silicon.Views;

namespace CalveTor.Silicon.ViewModels
{    
    /// <summary>
    /// Side menu: a navigation group and a settings group.
    /// </summary>
    public class MenuViewModel : SiliconViewModelBase
    {
        /// <summary>
        /// Starts as null and is only changed through SelectedMasterPageMenuItem.
        /// </summary>
        private MasterPageMenuItem _selectedMasterPageMenuItem;
        /// <summary>
        /// Computed on every read and not cached, so each binding read calls the helper again.
        /// </summary>
        public ImageSource HamburgerImage {
            get { return AssetResourceHelper.GetImageSource("hamburger_black.png"); }
        }

        public MenuViewModel()
        {
            // Runs during construction, so both groups exist before any view binds to this model.
            PopulateMenu();
        }

        public MasterPageMenuItem SelectedMasterPageMenuItem
        {
            get { return _selectedMasterPageMenuItem; }
            set
            {
                // Every assignment, including null or reselecting the same item, sends a selection
                // event.
                _selectedMasterPageMenuItem = value;
                // Bound views are notified before the event goes out to subscribers.
                RaisePropertyChanged("SelectedMasterPageMenuItem");
                Messaging.Send(new MasterViewMenuItemSelectedEvent
                {
                    SelectedMasterPageMenuItem = value
                });
            }
        }

        /// <summary>
        /// An auto-property that raises no change notification; PopulateMenu assigns it once during
        /// construction.
        /// </summary>
        public ObservableCollection<MasterPageMenuItemCollection> MasterPageMenuItemsGrouped { get; set; }

        private void PopulateMenu()
        {
            // Any exception is logged and leaves the menu partly built or empty rather than
            // stopping construction.
            try
            {
                // List MasterPage items
                MasterPageMenuItemsGrouped = new ObservableCollection<MasterPageMenuItemCollection>();

                // Items
                var commonMenu = new MasterPageMenuItemCollection();
                // Insertion order is display order: this group comes first, with Home at its top.
                AddNavigationMenuItem(commonMenu, "Home", typeof(MainHomeView), "home.png");
                AddNavigationMenuItem(commonMenu, "Uploads", typeof(CustomWorkflowPacketStorePage), "workflow_uploads.png");
                MasterPageMenuItemsGrouped.Add(commonMenu);

                // Settings
                var settingsMenu = new MasterPageMenuItemCollection();
                // The view is created inside the lambda, so each run of Support builds a new
                // SupportEnquiryView rather than reusing one made at menu build.
                AddCommandMenuItem(settingsMenu, "Support", () => Messaging.Send(new DisplayModalViewCommand(new SupportEnquiryView())), "support.png");
                // Groups are not limited to one kind: this Screen item sits among the Command
                // items.
                AddNavigationMenuItem(settingsMenu, "Application Information", typeof(ApplicationInformationView), "app_information.png");
                AddCommandMenuItem(settingsMenu, "Release Notes", () => Messaging.Send(new DisplayReleaseNotesCommand()), "release_notes.png");
                AddCommandMenuItem(settingsMenu, "Sign Out", () => Messaging.Send(new LogoutUserCommand()), "logout.png");
                MasterPageMenuItemsGrouped.Add(settingsMenu);
            }
            catch (System.Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Navigation items open a new page of the given type; command items run an action instead.
        /// </summary>
        private static void AddNavigationMenuItem(ObservableCollection<MasterPageMenuItem> menu, string name, System.Type pageToDisplay, string pathToIcon)
        {
            // Only NewPageToDisplayType is set here, and ActionToExecute stays unset. IconSource
            // takes a path from GetImagePath, unlike HamburgerImage, which uses GetImageSource.
            menu.Add(new MasterPageMenuItem
            {
                Title = name,
                TypeOfMenuItem = TypeOfMenuItem.Screen,
                NewPageToDisplayType = pageToDisplay,
                IconSource = AssetResourceHelper.GetImagePath(pathToIcon)                
            });
        }

        private void AddCommandMenuItem(ObservableCollection<MasterPageMenuItem> menu, string name, System.Action action, string pathToIcon)
        {
            // Only ActionToExecute is set here, and NewPageToDisplayType stays unset. The action
            // runs only when a consumer executes it, not when the item is built.
            menu.Add(new MasterPageMenuItem
            {
                Title = name,
                TypeOfMenuItem = TypeOfMenuItem.Command,
                ActionToExecute = action,
                IconSource = AssetResourceHelper.GetImagePath(pathToIcon)
            });
        }
    }

    /// <summary>
    /// Adds no members of its own and gives each menu group a named type; instances are passed
    /// where ObservableCollection&lt;MasterPageMenuItem&gt; is expected.
    /// </summary>
    public class MasterPageMenuItemCollection : ObservableCollection<MasterPageMenuItem>
    {
    }
}
