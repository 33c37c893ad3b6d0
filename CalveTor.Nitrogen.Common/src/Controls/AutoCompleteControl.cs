using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Controls
{
	public class AutoCompleteControl : ChoicesControl
	{
		public AutoCompleteControl ()
		{
		}

		/// <summary>
		/// Defaults to AutoCompleteFilterMode.Contains and binds two-way, so a change to the
		/// filter mode in the control flows back to a bound source without the binding having to
		/// request it.
		/// </summary>
		public static BindableProperty AutoCompleteFilterModeProperty =
			BindableProperty.Create<AutoCompleteControl, AutoCompleteFilterMode> (
				o => o.AutoCompleteFilterMode, AutoCompleteFilterMode.Contains, BindingMode.TwoWay);

		public AutoCompleteFilterMode AutoCompleteFilterMode {
			get {
				return (AutoCompleteFilterMode)base.GetValue (AutoCompleteFilterModeProperty);
			}
			set {
				base.SetValue (AutoCompleteFilterModeProperty, value);
			}
		}

		/// <summary>
		/// Starts as null rather than empty text, so code reading AutoCompleteText must handle null
		/// before anything is typed.
		/// </summary>
		public static readonly BindableProperty AutoCompleteTextProperty =
			BindableProperty.Create<AutoCompleteControl, string> (e => e.AutoCompleteText, null, BindingMode.TwoWay);

		public string AutoCompleteText {
			get {
				return (string)base.GetValue (AutoCompleteTextProperty);
			}
			set {
				base.SetValue (AutoCompleteTextProperty, value);
			}
		}
	}
}
