/*
 * Tow operator duty states, implicitly numbered 0 to 3 in declared order.
 */
namespace CalveTor.Iron.Messages
{
    public enum TowOperatorStatus
    {
        OffDuty,
        OnDuty,
        EnRoute,
        InProgress
    }
}
