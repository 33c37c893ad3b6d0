/*
 * Carries one message as an identifier, state and type strings, a persist flag and a string
 * payload.
 */
using System;
using CalveTor.Nitrogen.Common;

namespace CalveTor.Nitrogen.Tracking.Common.Contracts.Dtos
{
    public sealed class EventHubMessage : IPersistable
    {
        public Guid Id { get; set; }
        public string State { get; set; }
        public string Type { get; set; }
        public bool Persist { get; set; }
        public string Payload { get; set; }
    }
}
