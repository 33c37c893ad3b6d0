/*
 * Registration progress states, with NotSet as the zero default value.
 */
namespace Syretia.Cerium.Common
{
	public enum RegistrationState
	{
		NotSet,
		Registered,
		AwaitingOtpVerfication,
		Abandoned
	}
}
