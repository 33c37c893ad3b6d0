/*
 * Pairs an AppVersionStatusData result with a status text and a success flag.
 */
namespace CalveTor.Helium.Contracts
{
    public sealed class AppVersionCheckedData
    {
        public AppVersionStatusData AppVersionStatus { set; get; }
        public string Status { get; set; }
        public bool IsSuccessful { get; set; }
    }
}
