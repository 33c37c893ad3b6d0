using System;

namespace CalveTor.Neon.Common.Messages.Dtos
{
    /// <summary>
    /// Represents a remoting request dto for upserting a person in operations and project that person as an attended client on a case
    /// </summary>
    public class UpsertOperationsCaseForNeonConsumerDto
    {
        /// <summary>
        /// Null identifiers mean no existing account or person is supplied.
        /// </summary>
        public Guid? TrackingCustomerAccountId { get; set; }
        public Guid? PersonId { get; set; }

        public String FirstName { get; set; }
        public String Surname { get; set; }
        public String IdentificationNumber { get; set; }
        public String MobileNumber { get; set; }
        public String LicensePlateNumber { get; set; }
        public String PolicyNumber { get; set; }
    }

    /// <summary>
    /// Represents a remoting response dto for upserting a person in operations and project that person as an attended client on a case
    /// </summary>
    public class UpsertOperationsCaseForNeonConsumerReturnDto
    {   
        /// <summary>
        /// ErrorMessage is set when the upsert failed; check it before using the ids.
        /// </summary>
        public Guid PersonId { get; set; }
        public Guid CaseId { get; set; }
        public Guid? TrackingCustomerAccountId { get; set; }
        public String ErrorMessage { get; set; }
    }
}
