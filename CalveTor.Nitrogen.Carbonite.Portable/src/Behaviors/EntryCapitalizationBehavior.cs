/*
 * Keeps an Entry's text in one fixed capitalization by rewriting it after each edit. The mode is
 * fixed in the constructor, and mode None never subscribes to TextChanged. Each TextChanged runs
 * Capitalize on the new text and writes the result back only if it differs ordinally. That write
 * raises TextChanged again, and the loop ends once Capitalize returns its input unchanged.
 */
using System;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Behaviors
{
	public class EntryCapitalizationBehavior : Behavior<Entry>
	{
		private readonly FreeStringCapitalizationType _capitalization;

		public EntryCapitalizationBehavior(FreeStringCapitalizationType capitalization)
		{
			_capitalization = capitalization;
		}

		protected override void OnAttachedTo(Entry bindable)
		{
			// With None no handler is added, so OnDetachingFrom repeats this check to stay matched
			// with it.
			if (_capitalization == FreeStringCapitalizationType.None)
			{
				return;
			}

			bindable.TextChanged += BindableOnTextChanged;

			base.OnAttachedTo(bindable);
		}

		protected override void OnDetachingFrom(Entry bindable)
		{
			if (_capitalization == FreeStringCapitalizationType.None)
			{
				return;
			}

			bindable.TextChanged -= BindableOnTextChanged;

			base.OnDetachingFrom(bindable);
		}

		private void BindableOnTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
		{
			string setText = textChangedEventArgs.NewTextValue;
			if (string.IsNullOrEmpty(setText))
			{
				return;
			}

			string withCapitalization = Capitalize(setText);
			// Example with AllUppercase: "abc" becomes "ABC", which differs, so it is written
			// back; the next event brings "ABC", which is equal, so nothing is written.
			if (!withCapitalization.Equals(setText, StringComparison.Ordinal))
			{
				((Entry)sender).Text = withCapitalization;
			}
		}

		string Capitalize(string setText)
		{
			var result = string.Empty;

			// None is not reached through the handler, because OnAttachedTo subscribes nothing in
			// that mode.
			switch (_capitalization)
			{
				case FreeStringCapitalizationType.None:
					break;
				case FreeStringCapitalizationType.AllUppercase:
					result = setText.ToUpperInvariant();
					break;
				case FreeStringCapitalizationType.AllLowercase:
					result = setText.ToLowerInvariant();
					break;
				case FreeStringCapitalizationType.FirstLetterOnly:
					if (setText.Length > 0)
					{
						// Only the first character changes: "hello world" becomes "Hello world".
						result = setText.Substring(0, 1).ToUpperInvariant() + setText.Substring(1);
					}
					else
					{
						result = setText;
					}
					break;
				case FreeStringCapitalizationType.FirstLetterOfEachWord:
					result = setText.ToTitleCase();
					break;
			}

			return result;
		}
	}
}
