/*
 * Integer codes for DictionaryMessage.StatusCode, one each for success, error and warning
 * outcomes.
 */
namespace CalveTor.Aluminum.Messaging.Messages
{
    public static class StatusCodes
    {
        public static readonly int SuccessfullyProcessed = 2000;
        public static readonly int ErrorDuringHandling = 5000;
        public static readonly int WarningDuringHandling = 8000;
    }
}
