using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Controls
{
	/// <summary>
	/// Base of the controls that offer a choice of values.
	/// </summary>
	public class ChoicesControl : ContentView
	{
	}
}
