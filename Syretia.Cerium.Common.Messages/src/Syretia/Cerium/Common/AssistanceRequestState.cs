/*
 * Lists assistance request states with explicit values 0 to 5, so AwaitingAssignment is the
 * default.
 */
namespace Syretia.Cerium.Common
{
    public enum AssistanceRequestState
    {
        AwaitingAssignment = 0,
        ManualAssignmentPending = 1,
        ServiceProviderAssigned = 2,
        CompanyAssigned = 3,
        Cancelled = 4,
        Arrived = 5,
    }
}
