/*
 * Request carrying a wait time in seconds. The setter is private, so in code only the constructor
 * sets it, and the parameterless constructor leaves it at 0.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Requests.Provider
{
    public class LongRunningRequest : Request
    {
        public LongRunningRequest()
        {
        }

        public LongRunningRequest(int timeToWaitInSeconds, Guid correlationId = default(Guid))
            : base(correlationId)
        {
            TimeToWaitInSeconds = timeToWaitInSeconds;
        }

        public int TimeToWaitInSeconds { get; private set; }
    }
}
