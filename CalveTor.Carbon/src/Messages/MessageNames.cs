/*
 * Message name constants; const values compile into callers, so changing one requires recompiling
 * them.
 */
namespace CalveTor.Carbon.Messages
{
    public static class MessageNames
    {
        public const string CarbonUploadCompleted = "carbon.upload.completed";
    }
}
