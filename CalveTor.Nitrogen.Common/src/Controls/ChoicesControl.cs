/*
 * Base view for the choice controls. The title and the list of key-value options are plain
 * properties, and the selected item is a bindable property.
 */
using System.Collections.Generic;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Controls
{
	/// <summary>
	/// Base of the controls that offer a choice of values.
	/// </summary>
	public class ChoicesControl : ContentView
	{
		/// <summary>
		/// Defaults to two-way binding with a null default, so a selection made in the control is
		/// written back to the bound source.
		/// </summary>
		public static readonly BindableProperty SelectedItemProperty =
			BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ChoicesControl), null, BindingMode.TwoWay);

		public string Title { get; set; }

		public List<FilterableKeyValuePair<string, string>> ItemSource { get; set; }

		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}
	}
}
