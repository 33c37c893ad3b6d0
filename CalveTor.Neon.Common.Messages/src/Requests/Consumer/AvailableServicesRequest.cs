/*
 * Sealed device request asking which services a customer account can use. The correlation id
 * defaults to Guid.Empty when omitted, and the error-flagged Obsolete attribute blocks any source
 * reference.
 */
using System;
namespace CalveTor.Neon.Common.Messages.Requests.Consumer
{
    [Obsolete("JAN 2018 - Moved from Neon to Cerium", true)]
    public sealed class AvailableServicesRequest : DeviceOriginatingRequest
    {
        public AvailableServicesRequest()
        {
        }

        public AvailableServicesRequest(Guid serviceCustomerAccountId, string deviceId, Guid correlationId=default(Guid))
            : base(deviceId, correlationId)
        {
            ServiceCustomerAccountId = serviceCustomerAccountId;
        }

        public Guid ServiceCustomerAccountId { get; set; }
    }
}
