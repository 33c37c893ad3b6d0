using System;

namespace CalveTor.Nitrogen.Common.Contracts.Messages.Events
{
    /// <summary>
    /// Feedback of the framework's background work, sent while Logger.SendFeedback is on.
    /// </summary>
    public class NitrogenFeedbackEvent
    {
        public string Message { get; set; }

        public Exception Exception { get; set; }
    }
}
