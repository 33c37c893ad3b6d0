/*
 * Returns one display flag, ShowContactSection, along with the shared UI error fields.
 */
namespace CalveTor.Potassium.Data.Registration.Response
{
    public class GetAppDisplayInfoResponse : MobileAppplicationResponse
    {
        public bool ShowContactSection { get; set; }
    }
}
