using System;

namespace CalveTor.Nitrogen.Common.Contracts.Messages.Events
{
    /// <summary>
    /// Sent when a versioned blob was refreshed with new content.
    /// </summary>
    public class VersionedBlobChangedEvent
    {
        public VersionedBlobChangedEvent(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; private set; }
    }
}
