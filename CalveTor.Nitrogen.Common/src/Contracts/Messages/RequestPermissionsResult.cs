using System.Collections.Generic;

namespace CalveTor.Nitrogen.Common.Contracts.Messages
{
    /// <summary>
    /// The platform's answer to a permissions request: each permission asked for, and whether it
    /// was granted.
    /// </summary>
    public class RequestPermissionsResult
    {
        public RequestPermissionsResult(Dictionary<string, bool> permissionsResult)
        {
            PermissionsResult = permissionsResult;
        }

        public Dictionary<string, bool> PermissionsResult { get; private set; }
    }
}
