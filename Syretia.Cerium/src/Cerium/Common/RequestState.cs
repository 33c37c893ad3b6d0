/*
 * Assistance request lifecycle states; default(RequestState) is NotSet, value zero.
 */
namespace Syretia.Cerium.Common
{
    public enum RequestState
    {
        NotSet,
        Logged,
        AwaitingAssignment,
        ServiceProviderAssigned,
        CompanyAssigned,
        Arrived,
        Cancelled
    }
}
