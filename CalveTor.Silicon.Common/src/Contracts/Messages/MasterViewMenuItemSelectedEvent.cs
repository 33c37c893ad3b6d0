using CalveTor.Silicon.Common.Contracts.Dtos;

namespace CalveTor.Silicon.Common.Contracts.Messages
{
    /// <summary>
    /// Sent when an item of the menu is chosen.
    /// </summary>
    public class MasterViewMenuItemSelectedEvent
    {
        public MasterPageMenuItem SelectedMasterPageMenuItem { get; set; }
    }
}
