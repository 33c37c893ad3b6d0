/*
 * Which operation reported an invalid access token; NotSet (0) is default.
 */
namespace CalveTor.Nitrogen.Common.Contracts.Messages
{
    public enum InvalidAccessTokenSource
    {
        NotSet,
        Tracking,
        WorkflowUpload,
        WorkflowDownload,
    }
}
