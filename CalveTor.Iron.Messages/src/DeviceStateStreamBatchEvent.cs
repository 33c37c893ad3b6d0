/*
 * Wraps several device state events in one event under a single correlation id; the parameterless
 * constructor leaves the collection null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalveTor.Iron.Messages
{
    public sealed class DeviceStateStreamBatchEvent : Event
    {
        public DeviceStateStreamBatchEvent() : base(Guid.NewGuid())
        {
            
        }

        public DeviceStateStreamBatchEvent(Guid correlationId, IEnumerable<DeviceStateStreamEvent> deviceStateStreamEvents) : base(correlationId)
        {
            // ToList snapshots the sequence once; a null argument throws ArgumentNullException.
            DeviceStateStreamEvents = deviceStateStreamEvents.ToList();
        }

        public IEnumerable<DeviceStateStreamEvent> DeviceStateStreamEvents { get; set; }
    }
}
