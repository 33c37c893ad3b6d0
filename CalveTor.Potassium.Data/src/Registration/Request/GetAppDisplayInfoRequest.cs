/*
 * Requests display settings for one person. The constructor sets only PersonId, so the four
 * optional node and case ids stay null until they are assigned, and a caller can send them only
 * when they are known.
 */
using System;

namespace CalveTor.Potassium.Data.Registration.Request
{
    public class GetAppDisplayInfoRequest : MobileAppplicationRequest
    {
        public GetAppDisplayInfoRequest(string deviceId, MobileApplicationEnum mobileApplicationEnum, Guid personId)
            : base(deviceId, mobileApplicationEnum)
        {
            PersonId = personId;
        }

        public GetAppDisplayInfoRequest()
        {
        }

        public Guid PersonId { get; set; }

        public Guid? SpNodeId { get; set; }

        public Guid? ClientNodeId { get; set; }

        public Guid? CaseClassificiationId { get; set; }

        public Guid? CaseServiceDefinitionId { get; set; }
    }
}
