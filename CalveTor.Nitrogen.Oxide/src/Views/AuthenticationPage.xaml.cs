/*
 * Page whose only content is a newly created AuthenticationView.
 */
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Oxide.Views
{
	
	public class AuthenticationPage : ContentPage
	{
		public AuthenticationPage ()
		{
			Content = new AuthenticationView();
		}
	}
}
