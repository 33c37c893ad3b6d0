/*
 * Registration stages a user passes through; User.SetState limits the allowed moves.
 */
namespace CalveTor.Silicon.Common.Common
{
    public enum UserRegisteringState
    {
        New = 0,
        PendingApproval = 1,
        OtpRequested = 2,
        Verified = 3,
        Registered = 4
    }
}
