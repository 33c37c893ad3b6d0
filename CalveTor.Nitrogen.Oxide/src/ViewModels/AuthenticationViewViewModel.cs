/*
 * Empty view model used as the binding context of AuthenticationView.
 */
namespace CalveTor.Nitrogen.Oxide.ViewModels
{
	public sealed class AuthenticationViewViewModel
	{
		public AuthenticationViewViewModel()
		{
		}
	}
}
