/*
 * Checks an Entry's text against a regular expression on every text change and publishes the
 * result through the read-only bindable IsValid.
 */
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Behaviors
{
	public class EntryRegExValidatorBehavior : Behavior<Entry>
	{
		/// <summary>
		/// IsValid can be set only through this key, so bindings can read it but not write it. It
		/// stays false until the first text change.
		/// </summary>
		private static readonly BindablePropertyKey IsValidPropertyKey = BindableProperty.CreateReadOnly("IsValid", typeof(bool), typeof(EntryRegExValidatorBehavior), false);

		public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;

		private static readonly BindableProperty PatternProperty = BindableProperty.Create("Pattern", typeof(string), typeof(EntryRegExValidatorBehavior), null, BindingMode.OneWay);

		public bool IsValid { get => (bool)GetValue(IsValidProperty); protected set => SetValue(IsValidPropertyKey, value); }

		public string Pattern { get => (string)GetValue(PatternProperty); set => SetValue(PatternProperty, value); }

		protected override void OnAttachedTo(Entry bindable)
		{
			bindable.TextChanged += HandleTextChanged;
		}

		protected override void OnDetachingFrom(Entry bindable)
		{
			bindable.TextChanged -= HandleTextChanged;
		}

		private void HandleTextChanged(object sender, TextChangedEventArgs e)
		{
			// Matching ignores case and throws RegexMatchTimeoutException after 250 ms. Pattern
			// must be non-null. The pattern is not anchored, so "\d" accepts "a1".
			IsValid = Regex.IsMatch(e.NewTextValue, Pattern, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
		}
	}
}
