/*
 * Empty stack layout whose binding context is a new AuthenticationViewViewModel, created for each
 * instance.
 */
using Xamarin.Forms;
using CalveTor.Nitrogen.Oxide.ViewModels;

namespace CalveTor.Nitrogen.Oxide.Views
{
    public class AuthenticationView : StackLayout
	{
		public AuthenticationView ()
		{
			BindingContext = new AuthenticationViewViewModel ();
		}
	}
}
