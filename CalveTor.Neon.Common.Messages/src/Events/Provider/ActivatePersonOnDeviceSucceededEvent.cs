/*
 * Success event that returns the activated person's mobile number, names and active node. The node
 * id is nullable, so a person with no active node can be reported with null. The constructor
 * copies every value unchanged, and there is no parameterless form.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Events.Provider
{
    public class ActivatePersonOnDeviceSucceededEvent : Event
    {
        public ActivatePersonOnDeviceSucceededEvent(string mobileNumber, string firstName, string surname, string knownAs, Guid? activeNodeId, string activeNodeDescription, Guid correlationId)
            : base(correlationId)
        {
            MobileNumber = mobileNumber;
            FirstName = firstName;
            Surname = surname;
            KnownAs = knownAs;
            ActiveNodeId = activeNodeId;
            ActiveNodeDescription = activeNodeDescription;
        }

        public string FirstName { get; set; }
        public string Surname { get; set; }
        public string KnownAs { get; set; }
        public string MobileNumber { get; set; }
        public Guid? ActiveNodeId { get; set; }
        public string ActiveNodeDescription { get; set; }
    }
}
