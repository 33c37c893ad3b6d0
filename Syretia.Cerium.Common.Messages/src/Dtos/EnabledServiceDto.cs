/*
 * Describes one service a policy enables: its display name, definition Guid, whether vehicle or
 * destination selection is needed, and a groupings string.
 */
namespace Syretia.Cerium.Common.Messages.Dtos
{
    public sealed class EnabledServiceDto
    {
        public string DisplayName { get; set; }
        public System.Guid ServiceDefinitionId { get; set; }
        public bool RequiresVehicleSelection { get; set; }
        public bool RequiresDestinationSelection { get; set; }
        public string Groupings { get; set; }
    }
}
