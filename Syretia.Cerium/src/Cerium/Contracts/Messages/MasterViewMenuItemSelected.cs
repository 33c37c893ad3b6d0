using Syretia.Cerium.Common;

namespace Syretia.Cerium.Contracts.Messages
{
    /// <summary>
    /// A menu item of the master view was chosen.
    /// </summary>
    public class MasterViewMenuItemSelected
    {
        public MasterPageMenuItem SelectedMasterPageMenuItem { get; set; }
    }
}
