/*
 * Plain record of a stored log entry holding an id, a state, a type and the entry text.
 */
using System;

namespace CalveTor.Nitrogen.Common.Diagnostic.Dtos
{
    public class PersistedLogEntry : IPersistable
    {
        public Guid Id { get; set; }

        public string State { get; set; }

        public string Type { get; set; }

        public string LogEntry { get; set; }
    }
}
