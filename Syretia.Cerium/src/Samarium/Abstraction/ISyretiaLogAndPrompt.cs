/*
 * Internal contract that takes an exception to log and prompt.
 */
using System;

namespace Syretia.Samarium.Abstraction
{
    interface ISyretiaLogAndPrompt
    {
        void LogAndPrompt(Exception ex);
    }
}
