/*
 * Message sent on the bus when a hub call or receive fails, pairing the exception with text and,
 * for commands, the command's correlation id.
 */
using System;
using CalveTor.Nitrogen.SignalRClient.Contracts.Exceptions;

namespace CalveTor.Nitrogen.SignalRClient.Contracts.Messages
{
    public class SignalRExceptionMessage
    {
        public SignalRException Exception { get; set; }
        public string Message { get; set; } 
        public Guid CorrelationId { get; internal set; }
    }
}
